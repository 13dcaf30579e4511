/*
 * Runs the alliance gift panel: level and point labels, a progress bar, a two-column gift list,
 * clear-all and open-all buttons, a help popup and fly-out reward effects. A mediator assigns the
 * four public Action fields and drives the view. It calls SetData first and UpdateGiftList after
 * each server reply. Both of those read the shared giftVO, so SetData must run before anything
 * touches the list. Row cells pass their open and clear clicks through OpenHandler and
 * ClearHandler to those Actions, and setCollection and setCollectionResource start coroutines that
 * play pickup effects after a short delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO.MVC;
using I18N = SELSAVIO.I18N.I18n;

[ContentID("alliance_gift_content")]
[RegisterAttribute(typeof(AllianceGiftMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class AllianceGift : GKContent
{
	public Action<AllianceGiftListItem, UIButton> openGiftHandler;
	public Action<AllianceGiftListItem, UIButton> clearGiftHandler;
	public Action openAllGiftHandler;
	public Action clearAllHandler;
	public UILabel lblGiftLevel;
	public UILabel lblGiftPoint;
	public UISlider progressBar;
	public UILabel lblBtnClear;
	public UIButton btnClear;
	public UILabel lblBtnOpenAll;
	public UIButton btnOpenAll;
	public GKListView listView;
	public UISprite empty;
	public DoubleAllianceGiftListItem itemTemplate;
	public UILabel lblDesc;
	public UIGrid collectionGrid;
	public Transform collectionGridItem;
	
	private GKView.AllianceGiftVO giftVO;
	public UIHelpContent helpContent;
	public UIButton lblHelp;	
	
	public void Awake()
	{
		lblBtnClear.text = I18N.T("common.clearalliancegift");
		lblDesc.text = I18N.T("common.alliancegiftdesc");
		lblBtnOpenAll.text = I18N.T("common.openall");
		listView.itemForRowAtIndexPath = GetItems;
		listView.numOfRows = GetTotal;
		InitHelpContent();
		
		// The clear button sprite is sized to its localized label plus 20 pixels of padding.
		// Open-all keeps a 188 minimum, so a 120-wide label gives 188 and a 150-wide label gives
		// 202.
		btnClear.GetComponent<UISprite>().width = lblBtnClear.width + 20;
		//此处宽度设置成188，在其他语言下，数字"1次"会靠边，导致不好看
		btnOpenAll.GetComponent<UISprite>().width = Math.Max(188, lblBtnOpenAll.width + 52);
	}

	/// <summary>
	/// 装载联盟礼包帮助窗体content
	/// </summary>
	public void InitHelpContent()
	{
		// The inspector reference is replaced by a clone parented under this panel, so later Show
		// and Hide calls act on the clone; calling this method twice would clone the clone.
		helpContent = GameObject.Instantiate(helpContent);
		helpContent.transform.parent = this.transform;
		helpContent.transform.Reset();
		helpContent.transform.localPosition = new Vector3(300, -190, 0);
		helpContent.Hide();
		//联盟礼包帮助
		helpContent.SetAttr(I18N.T("dialogs.alliancegift.title"), I18N.T("common.alliancegifthelp"), () =>
		{
			lblHelp.gameObject.SetActive(true);
			helpContent.Hide();
		});
	}

	/// <summary>
	/// 装载联盟礼包基本数据
	/// </summary>
	/// <param name="giftVO"></param>
	public void SetData(GKView.AllianceGiftVO giftVO)
	{
		this.giftVO = giftVO;
		
		lblGiftLevel.text = I18N.T("common.alliancegiftlevel", new Dictionary<string, object>() { { "giftlevel", giftVO.Level } });
		if (giftVO.Level >= giftVO.MaxLevel)
		{
			lblGiftPoint.text = I18N.T("common.maxlevel");
			lblGiftPoint.effectStyle = UILabel.Effect.None;
			lblGiftPoint.color = NGUIText.ParseColor("9d1e00");
		}
		else
		{
			lblGiftPoint.text = giftVO.currentPoint.FormatWithComma() + "/" + giftVO.TotalPoint.FormatWithComma();
		}
		// The 1f factor keeps the division in floating point, so 300 points of 1200 gives a bar
		// value of 0.25.
		progressBar.value = giftVO.currentPoint * 1f / giftVO.TotalPoint;

		btnClear.gameObject.SetActive(giftVO.haveClear);
		lblBtnClear.gameObject.SetActive(giftVO.haveClear);
		
		setOpenAllBtn();
	}

	/// <summary>
	/// 更新联盟礼包
	/// </summary>
	/// <param name="items"></param>
	public void UpdateGiftList(List<GKView.AllianceGiftVO.GiftItem> items)
	{
		// SetData must have run first, since the new list is written into the stored giftVO; the
		// caller's list object itself is stored, not a copy.
		giftVO.items = items;
		if(giftVO.items.Count > 0)
		{
			listView.gameObject.SetActive(true);
			listView.ReloadData();
			empty.gameObject.SetActive(false);
			btnClear.gameObject.SetActive(giftVO.haveClear);
			lblBtnClear.gameObject.SetActive(giftVO.haveClear);
		}
		else
		{
			// The list view is hidden when empty, and the non-empty branch turns it back on.
			listView.gameObject.SetActive(false);
			empty.gameObject.SetActive(true);
			btnClear.gameObject.SetActive(false);
			lblBtnClear.gameObject.SetActive(false);
		}

		lblGiftLevel.text = I18N.T("common.alliancegiftlevel", new Dictionary<string, object>() { { "giftlevel", giftVO.Level } });
		if (giftVO.Level >= giftVO.MaxLevel)
		{
			lblGiftPoint.text = I18N.T("common.maxlevel");
			lblGiftPoint.effectStyle = UILabel.Effect.None;
			lblGiftPoint.color = NGUIText.ParseColor("9d1e00");
		}
		else
		{
			lblGiftPoint.text = giftVO.currentPoint.FormatWithComma() + "/" + giftVO.TotalPoint.FormatWithComma();
		}
		setOpenAllBtn();
	}
	
	/// <summary>
	/// Each list row is a DoubleAllianceGiftListItem holding two gifts. Handlers are attached only
	/// when a new row is created, so a recycled row keeps one subscription per handler instead of
	/// adding another on every reuse.
	/// </summary>
	private IListItem GetItems(GKListView listView, int index)
	{
		DoubleAllianceGiftListItem item = listView.DequeueReusableItem(DoubleAllianceGiftListItem.TypeName) as DoubleAllianceGiftListItem;

		if (item == null)
		{
			item = listView.CreateNewItem(itemTemplate) as DoubleAllianceGiftListItem;
			item.left.OpenHandler += OpenHandler;
			item.left.ClearHandler += ClearHandler;
			item.right.OpenHandler += OpenHandler;
			item.right.ClearHandler += ClearHandler;
		}
		//这边进行了倍增操作，一次两条数据
		int arrIndex = Mathf.CeilToInt(giftVO.items.Count / 2f);
		if (index < arrIndex)
		{
			int leftIndex = index * 2;
			item.left.SetData(giftVO.items[leftIndex]);
			int rightIndex = index * 2 + 1;
			bool hasRight = rightIndex < giftVO.items.Count;
			if (hasRight)
			{
				item.right.SetData(giftVO.items[rightIndex]);
			}
			item.right.gameObject.SetActive(hasRight);
		}
		
		return item;
	}

	private void OpenHandler(AllianceGiftListItem item, UIButton btn)
	{
		if(openGiftHandler != null)
		{
			openGiftHandler(item, btn);
		}
	}
	
	private void ClearHandler(AllianceGiftListItem item, UIButton btn)
	{
		if(clearGiftHandler != null)
		{
			clearGiftHandler(item, btn);
		}
	}
	
	public void OnClear()
	{
		if(clearAllHandler != null)
		{
			clearAllHandler();
		}
	}
	
	public void OnOpenAll()
	{
		if(openAllGiftHandler != null)
		{
			openAllGiftHandler();
		}
	}
	
	public void OnHelp()
	{
		onClickAllianceGiftHelpButton();
	}

	private int GetTotal(GKListView listView)
	{
		return Mathf.CeilToInt(giftVO.items.Count / 2f);
	}

	/// <summary>
	/// 联盟战礼包帮助按钮回调
	/// </summary>
	public void onClickAllianceGiftHelpButton()
	{
		helpContent.Show();
		lblHelp.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// The open-all button is shown if any gift can still be opened; otherwise the description
	/// label takes its place. The loop stops at the first match.
	/// </summary>
	private void setOpenAllBtn()
	{
		bool showOpen = false;
		foreach (GKView.AllianceGiftVO.GiftItem item in giftVO.items)
		{
			if(isHasOpen(item))
			{
				showOpen = true;
				break;
			}
		}
		btnOpenAll.gameObject.SetActive(showOpen);
		lblDesc.gameObject.SetActive(!showOpen);
	}
	
	private bool isHasOpen(GKView.AllianceGiftVO.GiftItem item)
	{
		// showsClear is the same test AllianceGiftListItem uses to show its clear state. A gift
		// counts as openable only when that test is false and the gift is not expired, so an
		// expired gift without content counts as neither.
		bool showsClear = (item.IsExpired && item.HaveGiftContent) || item.HaveOpen;
		return !showsClear && !item.IsExpired;
	}

	/// <summary>
	/// 设置等待收取的礼物
	/// </summary>
	/// <param name="receive">k==itemid,v==num</param>
	public void setCollection(Dictionary<string, int> receive)
	{
		if (collectionGrid != null)
		{
			// At most 10 grid slots are filled, so entries past the tenth in enumeration order get
			// no pickup effect.
			int length = Math.Min(10, receive.Count);
			this.resetCollectionGrid(length);
			StartCoroutine(this.delayCollectGift(receive, length));
		}
	}

	//道具网格item重置
	private void resetCollectionGrid(int length)
	{
		int childCount = collectionGrid.GetChildList().Count;
		if (childCount > length)//比原池子多删掉
		{
			while (childCount > length)
			{
				Transform tmpTrans = collectionGrid.GetChild(childCount - 1);
				if (tmpTrans == null)
				{
					break;
				}
				collectionGrid.RemoveChild(tmpTrans);
				// The count is read again after each removal instead of being decremented. The
				// null check ends the loop if no child can be fetched at the last index.
				UnityEngine.Object.DestroyImmediate(tmpTrans.gameObject);
				childCount = collectionGrid.GetChildList().Count;
			}
		}
		else if (childCount < length)//比原池子多增加
		{
			for (int i = childCount; i < length; i++)
			{
				Transform tmpTrans = GameObject.Instantiate(collectionGridItem);
				tmpTrans.gameObject.name = i.ToString();
				collectionGrid.AddChild(tmpTrans);
				tmpTrans.Reset();
			}
		}
		collectionGrid.repositionNow = true;
	}

	private IEnumerator delayCollectGift(Dictionary<string, int> receive, int length)
	{
		//等图签吸取动画结束
		yield return new WaitForSeconds(0.16f);
		List<Transform> childs = collectionGrid.GetChildList();
		int index = 0;
		foreach (KeyValuePair<string, int> entry in receive)
		{
			if (index >= length)
			{
				break;
			}
			// Slots are filled in the dictionary's enumeration order. Keys are item ids as decimal
			// strings, and a non-numeric key makes Convert.ToInt32 throw.
			Transform tmpTrans = childs[index];
			int itemid = Convert.ToInt32(entry.Key);
			string path = ItemProxy.Instance.getGdsItemVO(itemid).getIcoPath();
			Texture2D texture = null;
			ItemProxy.Instance.loadItemIconTexture2D(path, delegate(UnityEngine.Texture2D obj)
			{
				texture = obj;
			}, tmpTrans.gameObject);

			Utils.collectionItems(tmpTrans.position, texture, entry.Value);
			index++;
		}
	}

	public void setCollectionResource(List<long[]> rewards, Vector3 position)
	{
		if (rewards != null && rewards.Count > 0)
		{
			StartCoroutine(this.delayCollectResource(rewards, position));
		}
	}

	private IEnumerator delayCollectResource(List<long[]> rewards, Vector3 position)
	{
		//等图签吸取动画结束
		yield return new WaitForSeconds(0.16f * 2);
		
		// The texts are laid out in a row centred on position. With 3 rewards and a scale of 1,
		// space is 150 and x starts 150 left of centre, giving offsets of -150, 0 and +150.
		float space = 150 * Utils.getChromeUIRootScale();
		position.x = position.x - (rewards.Count - 1) * 0.5f * space;
		int index = 0;
		foreach (long[] reward in rewards)
		{
			MainGame.Instance.chrome.mapExploreEffect.PlayFlyText(position, reward, index++);
			position.x += space;
		}
	}
}
