/*
 * A reusable list row for a merchant station report. SetData copies the summary, coordinates, new
 * flag and start, end and duration text from a MerchantStationContent, then SetItems rebuilds the
 * reward icons. RewardListItem instances are pooled in itemList, and the pool only grows. Each
 * rebuild hides every pooled item and grid child, then reactivates and refills only as many as the
 * content has items.
 */
using UnityEngine; using GKClient;  using SELSAVIO.I18N;  using System.Collections.Generic;   public class MerchantStationItem : ViewListItem {  
	public static string TypeName = "MerchantStationItem";  public override string Type { get { return TypeName; } }	 
	public UILabel lblResType;  	public LinkButton linkCoord;  	public UILabel lblTime;  
	public UILabel newFlag;  		public GameObject newFlagObj;  
	public GameObject itemGroup; 	private UIGrid grid;  	public RewardListItem itemTemplate;  
	public UILabel lblNoItems;  	public UIScrollView scroll;   
	public UILabel lblStartTime;   	public UILabel lblEndTime;  
	public UILabel lblDuration;  
	private List<RewardListItem> itemList = new List<RewardListItem> ();  
	private MerchantStationContent content;  
	private Vector3 oldScollPos; 
	public void Awake () {  
		// The grid is cached here because SetItems repositions it after refilling.
		oldScollPos = scroll.transform.localPosition; 		grid = itemGroup.GetComponent<UIGrid> ();  	}  
	public void SetData(MerchantStationContent content, int depth) {  
		// Removing the handler before adding it keeps exactly one subscription when the same row
		// is rebound to another entry.
		this.content = content;  		lblResType.text = content.summary;  		linkCoord.SetLinkText(content.x, content.y);  		linkCoord.OnLinkHandler -= OnLinkHandler;  		linkCoord.OnLinkHandler += OnLinkHandler;  
		lblTime.text = content.formatTime ();  
		newFlag.text = I18n.T("common.new");  		newFlagObj.SetActive(content.isNew);  
		// The bracketed six-digit hex codes are NGUI inline color tags, so the caption and the
		// value after it render in different colors.
		lblStartTime.text = "[242217]" + I18n.T ("common.startedat") +": [00519D]" + content.startTime.formatterTimestampUTC ();  		lblEndTime.text = "[242217]" + I18n.T ("common.endedat") + ": [00519D]" + content.endTime.formatterTimestampUTC ();  
		// Duration is the difference between the end and start timestamps, formatted by
		// Formatter.FormatTime.
		lblDuration.text = "[242217]" + I18n.T ("common.duration") +": [00519D]" + Formatter.FormatTime(content.endTime - content.startTime, true);  
		SetItems();  
		scroll.panel.depth = depth;	//change depth if item were reused
	} 
	/// <summary>
	/// Jumps the map to the linked coordinates; the kingdom ID is ignored.
	/// </summary>
	private void OnLinkHandler (int x, int y, int kingdomID) {  		MapProxy.Instance.SafeGoToMap(x, y);  	}  
	private void SetItems()  	{  
		// Everything is hidden first, so rows left over from a longer previous list do not stay
		// visible.
		foreach(RewardListItem li in itemList)  			li.gameObject.SetActive(false);  		List<Transform> childList = itemGroup.GetComponent<UIGrid>().GetChildList();  
		foreach(Transform tf in childList) {  			tf.transform.gameObject.SetActive(false);  		} 
		// Pool reuse: if itemList holds 2 and content has 4 items, indices 0 to 1 are reused and 2
		// to 3 are instantiated, reset under itemGroup and appended. A later call with 1 item
		// reactivates only index 0.
		if(content.items == null || content.items.Count == 0) {  			lblNoItems.gameObject.SetActive(true);  			lblNoItems.text = I18n.T("common.noitems");  		}  else  {  			lblNoItems.gameObject.SetActive(false);  			for(int i = 0; i < content.items.Count; i++) {  				RewardListItem item = null;  				if(i < itemList.Count) {  					item = itemList[i];  				}  else {  					item = Instantiate(itemTemplate) as RewardListItem;  					item.transform.parent = itemGroup.transform;  					item.transform.Reset();  					itemList.Add(item);  				}  
				item.gameObject.SetActive(true);   
				RewardVO rewardVO = new RewardVO();  				rewardVO.item_ico = content.items[i].getIcoPath();  				rewardVO.itemCount = content.items[i].count;  				rewardVO.item = content.items[i];  				rewardVO.itemName = content.items[i].name;  				rewardVO.itemDesc = content.items[i].desc;  				item.SetData(rewardVO);  			}  
			// update grid
			grid.Reposition();  		}  
	}  
	private void OnDestroy() {  		linkCoord.OnLinkHandler -= OnLinkHandler;  	}  }  
