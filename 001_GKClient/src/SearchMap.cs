/*
 * Coordinate search panel for content id search_map. It labels its fields, clamps the typed X and
 * Y into 0 through 799, and on go parses kingdom, X and Y and raises SearchMapHandler. The
 * bookmark button raises OpenBookMarkHandler. SearchMapMediator subscribes to both events when it
 * registers.
 */
using UnityEngine;
using SELSAVIO.MVC;
using SELSAVIO.I18N;

[ContentID("search_map")]
[RegisterAttribute(typeof(SearchMapMediator))]
[RequireComponent(typeof(__RegisterMediator))]
public class SearchMap : GKContent {
    public UILabel lblKingDom;
    public UIInput txtKingDom;
    public UILabel lblX;
    public UIInput txtX;
    public UILabel lblY;
    public UIInput txtY;
    public UILabel lblGoto;

    public void Awake()
    {
        lblGoto.text = I18n.T("common.goto");
        lblKingDom.text = I18n.T("common.kingdom");
    }
    

    public void OnChangeValue()
    {
        // Does nothing until both coordinate fields hold text.
        if ( string.IsNullOrEmpty(txtX.value) || string.IsNullOrEmpty(txtY.value) ) {
            return;
        }

        int xVal = 0;
        int yVal = 0;
        // TryParse leaves 0 on text that is not a number, so after clamping, "abc" becomes 0 and
        // 950 becomes 799.
        int.TryParse(txtX.value, out xVal);
        int.TryParse(txtY.value, out yVal);
        txtX.value = Mathf.Clamp(xVal, 0, 799).ToString();
        txtY.value = Mathf.Clamp(yVal, 0, 799).ToString();
    }
    public event System.Action<int,int,int> SearchMapHandler;
    public void OnGoTo()
    {
        // Runs only when a subscriber exists and both coordinates are filled; the kingdom field is
        // not checked here.
        if ( SearchMapHandler != null && !string.IsNullOrEmpty(txtX.value) && !string.IsNullOrEmpty(txtY.value) ) {
            int xVal = int.Parse(txtX.value);
            int yVal = int.Parse(txtY.value);
            int kid = int.Parse(txtKingDom.value);
            // The arguments are passed in the order x, y, then kingdom id.
            SearchMapHandler(xVal, yVal,kid);
        }
    }

    public event System.Action OpenBookMarkHandler;
    public void OnOpenBookmark()
    {
        if ( OpenBookMarkHandler != null ) {
            OpenBookMarkHandler();
        }
    }

}
