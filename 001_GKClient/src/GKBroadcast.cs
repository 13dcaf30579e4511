/*
 * Shows one scrolling broadcast line and hides itself once the text has scrolled a set number of
 * times. Show sets the text, starts the LoopText and schedules OnDelete. OnDelete hides the object
 * and raises OnRemove with the GameObject's name so the owner can release it. Coordinate-like
 * pairs in the text become links, and clicking one moves the map to that position. Update moves
 * the line forward on z while the screen is blurred.
 */
using System;
using System.Text.RegularExpressions;
using SELSAVIO;
using UnityEngine;

public class GKBroadcast : MonoBehaviour
{
	public LoopText looptext;

	public UILabel lblContent;

	private BroadCastVO broadcast;

	public event Action<string> OnRemove;

	public void Show(BroadCastVO vo)
	{
		base.gameObject.SetActive(true);
		this.broadcast = vo;
		// Cancels any pending OnDelete from an earlier broadcast, so a new Show restarts the
		// lifetime.
		this.RemoveInvoke("OnDelete");
		this.SetContent();
		this.looptext.Play();
		// Lifetime is one loop's duration times the loop count, for example 8 s × 3 loops = 24 s.
		base.Invoke("OnDelete", this.looptext.duration * vo.loopTime);
	}

	private void Update()
	{
		Vector3 localPosition = base.transform.localPosition;
		// The z is set to 5800 only while the screen is blurred and back to 0 otherwise. The int
		// cast compares whole units, so the transform is written only when the value actually
		// changes.
		if (GKScreen.Instance.isBlur())
		{
			if ((int)localPosition.z != 5800)
			{
				localPosition.z = 5800f;
				base.transform.localPosition = localPosition;
			}
		}
		else if ((int)localPosition.z != 0)
		{
			localPosition.z = 0f;
			base.transform.localPosition = localPosition;
		}
	}

	private void SetContent()
	{
		// Matches two numbers joined by ':', ',' or ';', each number being one or two digits or
		// three digits starting with 0–7, for example "120:45" or "7,300".
		Regex regex = new Regex("([0-7]\\d{2}|[0-9]\\d{0,1})(:|,|;)([0-7]\\d{2}|[0-9]\\d{0,1})");
		MatchCollection matchCollection = regex.Matches(this.broadcast.content);
		if (matchCollection.Count > 0)
		{
			if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
			{
				// The text is already converted with GKRTL, so the label's own RTL conversion is
				// turned off to avoid converting it twice.
				this.lblContent.rtlConvert = false;
				this.lblContent.text = "[EBE9E5FF]" + GKRTL.Convert(Utils.CreateCoordURL(matchCollection, this.broadcast.content));
			}
			else
			{
				this.lblContent.text = "[EBE9E5FF]" + Utils.CreateCoordURL(matchCollection, this.broadcast.content);
			}
		}
		else if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
		{
			this.lblContent.rtlConvert = false;
			this.lblContent.text = "[EBE9E5FF]" + GKRTL.Convert(this.broadcast.content);
		}
		else
		{
			this.lblContent.text = "[EBE9E5FF]" + this.broadcast.content;
		}
	}

	private void Hide()
	{
		this.RemoveInvoke("UpdateTime");
		base.gameObject.SetActive(false);
		this.looptext.Stop();
	}

	private void RemoveInvoke(string methodName)
	{
		if (base.IsInvoking(methodName))
		{
			base.CancelInvoke(methodName);
		}
	}

	public void OnClick()
	{
		string urlAtPosition = this.lblContent.GetUrlAtPosition(UICamera.lastHit.point);
		// Only links to the expected host are acted on. The link is split on '*', and fields 1 and
		// 2 are read as the map x and y.
		if (!string.IsNullOrEmpty(urlAtPosition) && urlAtPosition.Contains("www.gekkogame.com"))
		{
			string[] parts = urlAtPosition.Split(new char[]
			{
				'*'
			});
			int x = Convert.ToInt32(parts[1]);
			int y = Convert.ToInt32(parts[2]);
			MapProxy.Instance.SafeGoToMap(x, y);
		}
	}

	public void OnDelete()
	{
		// OnDelete acts only when someone is subscribed and the object is still active, so a
		// second scheduled call after Hide does nothing.
		if (this.OnRemove != null && base.gameObject.activeSelf)
		{
			this.Hide();
			this.OnRemove(base.name);
		}
	}
}
