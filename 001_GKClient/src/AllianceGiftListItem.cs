/*
 * Shows one alliance gift as a reusable list cell. SetData picks one of three looks from the
 * gift's flags: a clear state for opened gifts or expired gifts with content, a view state for
 * other expired gifts, and an open state with a countdown that updates each second. It also loads
 * the icon and the quality frame. OnGiftClick applies the same test to raise ClearHandler or
 * OpenHandler, which AllianceGift subscribes to.
 */
using System;
using UnityEngine;
using I18N = SELSAVIO.I18N.I18n;
public class AllianceGiftListItem : ViewListItem
{
	public static string TypeName = "AllianceGiftListItem";
	public UILabel lblExpired;
	public UITexture ico;
	public UISprite spriteIco;
	public UITexture imgQuality;
	public UILabel lblName;
	public GameObject open;
	public UILabel lblEnding;
	public UILabel lblTime;
	public GameObject clear;
	public UILabel lblDesc;
	public UILabel lblBtn;
	public UIButton btnOpen;

	public GKView.AllianceGiftVO.GiftItem item;
	public override string Type
	{
		get
		{
			return TypeName;
		}
	}

	public event Action<AllianceGiftListItem, UIButton> OpenHandler;
	public event Action<AllianceGiftListItem, UIButton> ClearHandler;

	public void Awake()
	{
		lblExpired.text = I18N.T("common.expired");
		lblEnding.text = I18N.T("common.ending");
		ico.onRender = HandleOnRenderCallback;
		spriteIco.gameObject.SetActive(false);
	}
	
	public void SetData(GKView.AllianceGiftVO.GiftItem item)
	{
		Utils.enabledButton(this.btnOpen);
		this.item = item;
		lblName.text = item.ItemName;
		// Cells are recycled, so a countdown still running from the previous gift is stopped
		// before the new state is chosen.
		this.CancelInvoke("updateTime");

		//item是联盟矿贡献礼物，或者可领取全盟战胜利后的礼物
		if ((item.IsExpired && item.HaveGiftContent) || item.HaveOpen)
		{
			lblExpired.gameObject.SetActive(item.IsExpired);
			open.SetActive(false);
			clear.SetActive(true);
			lblBtn.text = I18N.T("common.clear");

			SetItemDesc();

			if (imgQuality != null)
			{
				// The quality frame is cleared first so a recycled cell drops its old frame; it is
				// set again only if the reward carries an item.
				imgQuality.mainTexture = null;
			}

			if (item.HaveOpen)
			{
				object[] tpl = item.GetRwardIco();

				//t为true，代表有图标。为false代表资源等
				if (Convert.ToBoolean(tpl[2]))
				{
					spriteIco.gameObject.SetActive(false);
					ico.gameObject.SetActive(true);

					//获取图标图片
					Utils.LoadRewardTexture(tpl[5], tpl[0], delegate(Texture2D tex)
					{
						ico.mainTexture = tex;

						//显示图标
						if (tpl[6] != null)
						{
							this.SetImgQuality(tpl[6] as GKClient.ItemVO);
						}
					}, this.gameObject);
				}
				else
				{
					spriteIco.gameObject.SetActive(true);
					ico.gameObject.SetActive(false);

					spriteIco.spriteName = tpl[0].ToString();

					// This one sprite is forced to 100 by 100, while every other sprite takes its
					// native pixel size.
					if (spriteIco.spriteName == "common_giftpoint")
					{
						spriteIco.width = spriteIco.height = 100;
					}
					else
					{
						spriteIco.MakePixelPerfect();
					}
				}
			}
			else
			{
				spriteIco.gameObject.SetActive(false);
				ico.gameObject.SetActive(true);
				item.SetItemIco(delegate(Texture2D tex)
				{
					ico.mainTexture = tex;
					this.SetImgQuality(item.item);
				}, this.gameObject);
			}
		}
		else //最终状态，未打开
		{			
			if (item.IsExpired)
			{
				lblExpired.gameObject.SetActive(true);
				open.SetActive(false);
				clear.SetActive(false);
				lblBtn.text = I18N.T("common.view");
			}
			else
			{
				lblExpired.gameObject.SetActive(false);
				open.SetActive(true);
				clear.SetActive(false);
				lblBtn.text = I18N.T("common.open");
				SetLeftTime();
			}

			spriteIco.gameObject.SetActive(false);
			ico.gameObject.SetActive(true);
			item.SetItemIco(delegate(Texture2D tex)
			{
				ico.mainTexture = tex;
				this.SetImgQuality(item.item);
			}, this.gameObject);
		}
	}

	private void SetImgQuality(GKClient.ItemVO item)
	{
		if (item != null && imgQuality != null)
		{
			imgQuality.mainTexture = ItemProxy.Instance.loadIcoBGTexture(item);
			imgQuality.color = Utils.getQualityColor(item.quality);
		}
	}

	private void HandleOnRenderCallback(Material mat)
	{
		if (mat != null && mat.HasProperty("_isGray"))
		{
			// Sets _isGray to 1 for expired gifts and 0 otherwise. Materials without the property
			// are left alone.
			mat.SetInt("_isGray", item != null && item.IsExpired ? 1 : 0);
		}
	}

	private void SetItemDesc()
	{
		lblDesc.text = item.Desc;
	}

	private void SetLeftTime()
	{		
		this.updateTime();
		// updateTime runs once now so the label is filled at once, then every second. It stops
		// repeating once leftTime is no longer positive, leaving the last text on screen.
		InvokeRepeating("updateTime", 0f, 1f);
	}
	
	private void updateTime()
	{
		if (this.item.leftTime > 0)
		{
			lblTime.text = Formatter.FormatTime(this.item.leftTime);
		}
		else
		{
			CancelInvoke("updateTime");
		}
	}
	
	public void OnGiftClick()
	{
		// An expired gift without content goes to OpenHandler here, which matches the view button
		// that SetData shows for it.
		if ((item.IsExpired && item.HaveGiftContent) || item.HaveOpen)
		{
			ClearHandler.Invoke(this, btnOpen);
		}
		else
		{
			OpenHandler.Invoke(this, btnOpen);
		}
	}	
}
