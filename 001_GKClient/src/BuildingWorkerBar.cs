using System;
using UnityEngine;
using GKClient;
using SELSAVIO.I18N;

/// <summary>
/// A builder button on the right of the city screen: the free builder, or the paid second builder.
/// It shows the builder's job time left, or "idle"; the paid one shows as locked until rented.
/// A tap hands the builder (null when idle, or when the paid one is not rented) to OnJobHandler.
/// </summary>
public class BuildingWorkerBar : MonoBehaviour
{
	public event Action<Worker> OnJobHandler;

	public UILabel lblTime;
	public UISlider slider;
	public GameObject lockObj;
	/// <summary>
	/// Set on the paid builder's bar.
	/// </summary>
	public bool isPayBuilder;

	private Worker worker;

	/// <summary>
	/// A building job started or changed.
	/// </summary>
	public void AddWorker(Worker worker)
	{
		this.worker = worker;
		Refresh();
	}

	/// <summary>
	/// A building job ended: the free builder goes idle; a rented paid builder stays, idle.
	/// </summary>
	public void RemoveWorker(Worker worker)
	{
		if (!worker.isPayBuildingWorker)
			this.worker = null;
		Refresh();
	}

	/// <summary>
	/// Sets the paid builder (null while not rented); isNew marks one rented just now, which
	/// shows the bar if it was hidden.
	/// </summary>
	public void ActivePayWorker(Worker worker, bool isNew)
	{
		this.worker = worker;
		if (isNew && worker != null && !gameObject.activeSelf)
			gameObject.SetActive(true);
		Refresh();
	}

	public void OnClick()
	{
		if (OnJobHandler != null)
			OnJobHandler(worker);
	}

	private void Refresh()
	{
		CancelInvoke("UpdateTime");
		if (lockObj != null)
			lockObj.SetActive(worker == null && isPayBuilder);
		if (worker != null && worker.isBusy)
		{
			UpdateTime();
			InvokeRepeating("UpdateTime", 1, 1);
		}
		else
		{
			lblTime.text = worker == null && isPayBuilder ? string.Empty : I18n.T("common.idle");
			if (slider != null)
				slider.value = 0;
		}
	}

	private void UpdateTime()
	{
		if (worker == null || !worker.isBusy)
		{
			Refresh();
			return;
		}
		lblTime.text = Formatter.FormatTime(worker.Lefttime);
		if (slider != null && worker.duration > 0)
			slider.value = 1f - (float)worker.Lefttime / worker.duration;
	}
}
