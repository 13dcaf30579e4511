/*
 * View for a purchase prompt that lists what is missing (worker time, up to two items, four
 * resources) and the gold price to cover it. Each Update method shows a row only when its amount
 * is positive and fills that row's label. Rows are toggled only when their state changes. The
 * mediator drives these calls and subscribes to BuyHandler, which OnBuy raises from the buy
 * button.
 */
using System;
using UnityEngine;

using GKView;
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;
using I18N = SELSAVIO.I18N;

/// <summary>
/// The attributes bind this view to QuickShopMediator and give it the content id "quick_shop".
/// </summary>
[RegisterAttribute(typeof(QuickShopMediator))]
[RequireComponent(typeof(__RegisterMediator))]
[ContentID("quick_shop")]
public class QuickShop : GKContent
{
    /// <summary>
    /// Raised by OnBuy with no arguments; nothing happens if no handler is attached.
    /// </summary>
    public event Action BuyHandler;

    public UILabel lblDesc;

	public UISprite goldContainer;
	public UISprite imgGold;
	public UILabel lblGold;

	public UIGrid grid;

    public UILabel lblTime;
    public GameObject time;

    public UILabel lblItem;
    public UITexture icoItem;
    public GameObject item;

    public UILabel lblItem2;
    public UITexture icoItem2;
    public GameObject item2;

	public UILabel lblFood;
    public GameObject food;

    public UILabel lblWood;
    public GameObject wood;

    public UILabel lblStone;
    public GameObject stone;

    public UILabel lblOre;
    public GameObject ore;

    public UILabel lblFree;
    public GameObject btnFree;

    public void Awake()
    {
        // Starts empty because the mediator writes a description only in some cases.
        lblDesc.text = string.Empty;
        lblFree.text = I18N.I18n.T("common.free");
    }

    public void UpdateTime(Worker busyWorker)
    {
        // A null worker or one with no time left hides the time row.
        bool show = (busyWorker != null && busyWorker.Lefttime > 0);
        UpdateUI(show, time);

        if (show)
        {
            lblTime.text = Formatter.FormatTime(busyWorker.Lefttime, false);
        }
    }

    public void UpdateItem(string icoPath, int count, string icoPath2, int count2)
    {
        // Each item row is decided by its own count, so item2 can show while item is hidden.
        bool show = (count > 0);
        UpdateUI(show, item);

        if (show)
        {
            ItemProxy.Instance.loadItemIconTexture2D(icoPath, (Texture2D receive) => 
            {
                icoItem.mainTexture = receive;
            }, icoItem.gameObject);
            lblItem.text = count.FormatWithComma();
        }

        show = (count2 > 0);
        UpdateUI(show, item2);

        if (show)
        {
            ItemProxy.Instance.loadItemIconTexture2D(icoPath2, (Texture2D receive) =>
            {
                icoItem2.mainTexture = receive;
            }, icoItem2.gameObject);
            lblItem2.text = count2.FormatWithComma();
        }
    }

	public void UpdateResources(long foodres, long woodres, long stoneres, long oreres)
	{
		Layout(woodres, wood, lblWood);
		Layout(foodres, food, lblFood);
		Layout(stoneres, stone, lblStone);
        Layout(oreres, ore, lblOre);
	}

	public void UpdateGold(int gold)
	{
        // Zero gold means nothing to pay: the gold row is swapped for the free button, and the
        // method returns before the label is touched, so lblGold keeps its last text.
        if (gold == 0)
        {
            if (goldContainer.gameObject.activeSelf)
            {
                goldContainer.gameObject.SetActive(false);
            }

            if (!btnFree.gameObject.activeSelf)
            {
                btnFree.gameObject.SetActive(true);
            }


            return;
        }
        else
        {
            if (!goldContainer.gameObject.activeSelf)
            {
                goldContainer.gameObject.SetActive(true);
            }

            if (btnFree.gameObject.activeSelf)
            {
                btnFree.gameObject.SetActive(false);
            }
        }
            

        lblGold.text = gold.FormatWithComma();

        // Re-aligns the icon against the label within the container width once the new text is
        // set.
        Utils.ConnectLabelAndIco(goldContainer.width, imgGold, lblGold); 
	}

    private void Layout(long resnum, GameObject res, UILabel lblres)
    {
        // Zero or negative amounts hide the row.
        bool show = (resnum > 0);

        UpdateUI(show, res);

        if (show)
        {
            lblres.text = resnum.FormatWithComma();
        }
    }

    /// <summary>
    /// Toggles only on a state change. The show check uses activeInHierarchy, so a row whose parent is
    /// inactive is still set active here; the hide check uses activeSelf.
    /// </summary>
    private void UpdateUI(bool show, GameObject go)
    {
        if (show)
        {
            if (!go.gameObject.activeInHierarchy)
            {
                go.SetActive(true);
            }
        }
        else
        {
            if (go.activeSelf)
            {
                go.SetActive(false);
            }
        }
    }


    public void OnBuy()
    {
        if (BuyHandler != null)
        {
            BuyHandler();
        }
    }
}
