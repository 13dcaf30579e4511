/*
 * Fills one reward entry in the level-up popup. initData loads the item icon asynchronously and
 * shows its name and comma-formatted count. The quality background is shown and tinted only when
 * ItemProxy returns a texture for the item. In the Arabic build the icon is flipped horizontally
 * and the count moved to local x 12.
 */
using UnityEngine;

public class PlayerLevelupItem : ViewListItem
{
    public static string TypeName = "PlayerLevelupItem";
	public UITexture ico;
	public UILabel name;
	public UILabel number;
    public UITexture quality;

    public override string Type
    {
        get { return TypeName; }
    }

	private GKClient.ItemVO itemVO;

	public void initUI()
	{

        ExtraMethods.Reset(transform);
	}
    
	public void initData(GKClient.ItemVO itemVO)
	{
        this.itemVO = itemVO;
		ItemProxy.Instance.loadItemIconTexture2D(itemVO.getIcoPath(), (receive) => {
			ico.mainTexture = receive;
		}, gameObject);
        if (SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION)
        {
            ico.transform.localScale = new Vector3(-1, 1, 1);
            number.transform.localPosition = new Vector3(12, number.transform.localPosition.y, 0);
        }
		name.text = itemVO.name;
        number.text = ExtraMethods.FormatWithComma(itemVO.count);
        Texture2D qTexture = ItemProxy.Instance.loadIcoBGTexture(itemVO);
        // A null texture means no quality background, so the quality object is hidden.
        if ( qTexture != null )
        {
            quality.gameObject.SetActive(true);
            quality.mainTexture =  ItemProxy.Instance.loadIcoBGTexture(itemVO);
            quality.color = Utils.getQualityColor(itemVO.quality);
        }
        else
        {
            quality.gameObject.SetActive(false); 
        }
	}

    public void ShowTooltip()
    {

    }

}
