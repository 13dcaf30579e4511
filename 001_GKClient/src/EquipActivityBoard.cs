/*
 * Shows the equipment activity board: a list of equipment groups, the player's silver and the
 * progress of the equipment crafting worker. initData builds one EquipActivityVO per group into
 * datas and reloads listView. The list then calls ItemForRowAtIndexPath, which fills each
 * EquipActivityItem with its group, the current worker and its row index. While the worker is
 * busy, a repeating UpdateTimeLeft refreshes the name, time and progress bar once a second until
 * the job ends. Row clicks arrive through clickEquipItem, which opens a type list for open groups
 * and shows a toaster for the others.
 */
using SELSAVIO;
using SELSAVIO.I18N;
using SELSAVIO.MVC;
using GKClient;
using System;
using System.Collections.Generic;
using UnityEngine;

[ContentID("equip_activity_board_content")]
[RegisterAttribute(typeof(EquipActivityBoardMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class EquipActivityBoard : BaseListView
{
	public UILabel lblSliverValue;

	public UILabel lblStorageBox;

	public GameObject workerGroup;

	public UILabel lblDetails;

	public UILabel lblDesc;

	public UILabel lblTime;

	public UISlider progressBar;

	public Transform effects;

	public UIHelpContent helpContent;

	public UIButton lblHelp;

	private Worker worker;


	public void Awake()
	{
		base.Awake();
		lblDetails.text = I18n.T("common.details");
		lblStorageBox.text = I18n.T("storagebox.tab.material");
		datas = new List<GKClientVO>();
		InitHelpContent();
	}

	/// <summary>
	/// Swaps the prefab reference for an instance placed under this board and hidden; its close
	/// callback shows lblHelp again, undoing what OnClickHelp does.
	/// </summary>
	public void InitHelpContent()
	{
		helpContent = UnityEngine.Object.Instantiate(helpContent);
		helpContent.transform.parent = base.transform;
		ExtraMethods.Reset(helpContent.transform);
		helpContent.transform.localPosition = new Vector3(300f, -190f, 0f);
		helpContent.Hide();
		helpContent.SetAttr(I18n.T("equipment.equipment_type_help.title"), I18n.T("equip.special.help.content"), delegate
		{
			lblHelp.gameObject.SetActive(value: true);
			helpContent.Hide();
		});
	}

	public void initData()
	{
		initUI();
		setSliverValue();
		setWorker();
		List<EquipClassGDS> activityEquipList = EquipProxy.Instance.getActivityEquipList();
		List<List<EquipClassGDS>> groups = new List<List<EquipClassGDS>>();
		// Groups are gathered by EQUIP_GROUP_ORDER counting up from 1 and stop at the first order
		// with no entries; with orders 1, 2 and 4, two groups are built and order 4 is never
		// reached.
		int order = 1;
		List<EquipClassGDS> group = null;
		do
		{
			group = activityEquipList.FindAll((EquipClassGDS e) => e.EQUIP_GROUP_ORDER == order);
			if (group != null && group.Count > 0)
			{
				groups.Add(group);
				order++;
			}
			else
			{
				order = 0;
			}
		}
		while (order != 0);
		foreach (List<EquipClassGDS> item in groups)
		{
			// A group counts as open when any of its entries has IS_OPEN equal to 1.
			bool isOpen = item.FindIndex((EquipClassGDS e) => e.IS_OPEN == 1) >= 0;
			EquipActivityVO equipActivityVO = new EquipActivityVO();
			equipActivityVO.equips = item;
			equipActivityVO.isOpen = isOpen;
			datas.Add(equipActivityVO);
		}
		listView.ResetPosition();
		listView.ReloadData();
	}

	public void setSliverValue()
	{
		lblSliverValue.text = PlayerProxy.Instance.GetSilver();
	}

	public void setWorker()
	{
		worker = CityProxy.Instance.getEquipCraftWorker();
		if (worker != null && worker.isBusy)
		{
			workerGroup.gameObject.SetActive(value: true);
			UpdateWorker();
			// Reloads the rows so each item receives the busy worker and can light its effect.
			listView.ReloadData();
		}
		else
		{
			workerGroup.gameObject.SetActive(value: false);
		}
	}

	public void UpdateWorker()
	{
		// The guard keeps repeated setWorker calls from stacking several repeating timers.
		if (!IsInvoking("UpdateTimeLeft"))
		{
			InvokeRepeating("UpdateTimeLeft", 0f, 1f);
		}
	}

	public void OnDestroy()
	{
		CancelInvoke("UpdateTimeLeft");
	}

	private void UpdateTimeLeft()
	{
		// Ends the timer and hides the worker group once the time left reaches zero or the job
		// data is gone.
		if (worker != null && worker.equipWorker != null && worker.Lefttime > 0)
		{
			lblDesc.text = EquipProxy.Instance.getEquipName(worker.equipWorker.equip_type);
			lblTime.text = Formatter.FormatTime(worker.Lefttime);
			progressBar.value = worker.percent;
		}
		else
		{
			CancelInvoke("UpdateTimeLeft");
			workerGroup.gameObject.SetActive(value: false);
		}
	}

	public override ViewListItem ItemForRowAtIndexPath(GKListView listView, int index)
	{
		EquipActivityItem equipActivityItem = (EquipActivityItem)base.ItemForRowAtIndexPath(listView, index);
		equipActivityItem.initData((EquipActivityVO)datas[index], worker, index);
		return equipActivityItem;
	}

	public void clickEquipItem(EquipActivityVO vo)
	{
		if (vo.isOpen)
		{
			window.ShowContent("equip_type_list_content", new EquipTypeListData(EquipTypeConstants.WEAPONS, EquipMainTypeConstants.ACTIVITY, 0L, vo.equips));
		}
		else
		{
			ToasterProxy.Instance.ShowToaster(I18n.T("common.comingsoon"), "common_tanhao");
		}
	}

	public void OnClickStorageBox()
	{
		GKFrameManager.Instance.Hide(window.id);
		EquipProxy.Instance.switchToMaterialWindow();
	}

	public void OnClickDetails()
	{
		if (worker != null && worker.equipWorker != null)
		{
			int equip_type = worker.equipWorker.equip_type;
			// Opens the crafting view for the entry of the worker's equipment class with
			// EQUIP_QUALITY 6; if none matches, nothing happens.
			EquipGDS equipGDS = GDSManager.Instance.equipmentBuffGDS.Find((EquipGDS e) => e.EQUIP_CLASS == equip_type && e.EQUIP_QUALITY == 6);
			if (equipGDS != null)
			{
				window.ShowContent("equip_crafting_content", EquipProxy.Instance.getNewEquipVO(equipGDS.EQUIP_ID));
			}
		}
	}

	public void OnClickHelp()
	{
		lblHelp.gameObject.SetActive(value: false);
		helpContent.Show();
	}
}
