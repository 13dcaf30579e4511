/*
 * Pages through six fixed intro pages held in a CoverTable. SetData loads ids 0 to 5 and selects
 * the current page without motion. The arrow handlers step currentIndex, clamped to 0..5, and
 * animate the table. The table's selection callback stores the page it lands on and shows the
 * arrows again.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Random = UnityEngine.Random;

[ContentIDAttribute("ftemapinfo")]
[RegisterAttribute(typeof(FTEMapInfoMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class FTEMapInfo : GKContent
{
    public CoverTable table;
    public FTEMapInfoPage itemTemplate;

    public UIButton btnLeft;
    public UIButton btnRight;

    private int currentIndex = 0;
    private int total = 6;
    private List<object> ids = new List<object>() { 0, 1, 2, 3, 4, 5 };

    public void Awake()
    {
        // Registered in Awake so selections made by the table are already routed to OnSelect when
        // SetData runs.
        table.OnSelectHandler = OnSelect;
    }

    public void SetData(bool isFirst)
    {
        table.LoadData(ids);

        UpdateData(false);

        if (isFirst)
        {
            // On the first showing, false is passed to the window's ChangeMaskClickEvent.
            window.ChangeMaskClickEvent(false);
        }

        ShowButton();
    }

    private void OnSelect(CoverItem coverItem)
    {
        currentIndex = coverItem.index;
        ShowButton();
    }

    private void showCloseButton()
    {
        window.head.closeButton.gameObject.SetActive(true);
        CancelInvoke("showCloseButton");
    }

    private void UpdateData(bool isMotion = true)
    {
        table.SelectIndex(currentIndex, isMotion);
    }

    private int GetTotal(GKListView listView)
    {
        return total;
    }

    public void OnLeft()
    {
        currentIndex--;

        if (currentIndex < 0)
        {
            currentIndex = 0;
        }

        UpdateData();
        // Arrows stay hidden while the table moves and come back from OnSelect once it settles.
        HideButton();
    }

    public void OnRight()
    {
        currentIndex++;

        if (currentIndex > total - 1)
        {
            currentIndex = total - 1;
        }

        UpdateData();
        HideButton();
    }

    private void ShowButton()
    {
        // Left arrow is hidden on page 0 and the right arrow on the last page.
        btnLeft.gameObject.SetActive(currentIndex != 0);
        btnRight.gameObject.SetActive(currentIndex != (total - 1));
    }

    private void HideButton()
    {
        btnLeft.gameObject.SetActive(false);
        btnRight.gameObject.SetActive(false);
    }
}
