/*
 * Lets the player choose how many troops of one type to send, using buttons, a slider or a typed
 * number. Each path sends its request through UpdateSelectTotal, keeps the count it returns and
 * redraws through SetTroopCount. SetTroopCount locks the controls' callbacks while it writes to
 * them.
 */
using UnityEngine;
using SELSAVIO;

public class SelectTroopListItem : ViewListItem
{
	public UpdateCapacity UpdateSelectTotal;
	/// <summary>
	/// Receives the troop type id, the requested count and the available count, and its return
	/// value becomes currentCount.
	/// </summary>
	public delegate int UpdateCapacity(int type_id, int currentCount, int totalCount);

	public System.Action<SelectTroopListItem> enterEditModeHandler;
	public System.Action<SelectTroopListItem> exitEditModeHandler;

	public UILabel lblLevel;
	public UITexture troopIco;
	public UILabel lblTroopName;
	public UISlider slider;
	public UIInput txtNum;
	public UILabel lblCount;
	
	public GKClient.TroopVO troop;
	
	public int currentCount;
	
	private float sliderValue;
	/// <summary>
	/// Starts true so the slider and input callbacks do nothing until SetTroopCount has drawn a
	/// first value.
	/// </summary>
	private bool isLock = true;
	
	private SelectTroopList.MarchMode mode;
	
	public static string TypeName = "SelectTroopListItem";
	public override string Type
	{
		get { return TypeName; }
	}	

	public void SetData(GKClient.TroopVO obj, int selectCount, SelectTroopList.MarchMode mode)
	{
		troop = obj;
		isLock = true;
		this.mode = mode;

		troopIco.mainTexture = CityProxy.Instance.loadTroopIcoTexture(troop);
		lblLevel.text = Utils.getTroopLevel(troop.Level);
		lblTroopName.text = troop.name;

		currentCount = selectCount;

		if (mode == SelectTroopList.MarchMode.SETTINGS)
		{
			lblCount.text = string.Empty;
		}
		else
		{
			lblCount.text = "/" + ExtraMethods.FormatWithComma(troop.count);
		}
		
		SetTroopCount();	
	}
	
	public void SetTroopCount()
	{
		isLock = true;
		
		if( currentCount > troop.count )
		{
			txtNum.activeTextColor = ColorConstants.COST_RED_COLOR_TINT;
		}
		else
		{
			txtNum.activeTextColor = ColorConstants.BROWN_COLOR;
		}
		
		txtNum.value = ExtraMethods.FormatWithComma( currentCount );
	
		slider.value = currentCount * 1f / troop.count;
		sliderValue = slider.value;
		isLock = false;

		// The reference count is the recommended march count in SETTINGS mode and the saved
		// setting count otherwise, and any difference reports the row as edited.
		if (currentCount != (mode == SelectTroopList.MarchMode.SETTINGS ? troop.recommendMarchCount : troop.settingCount))
		{
			enterEditModeHandler(this);
		}
	}
	
	public void OnAdd()
	{
		currentCount++;
		currentCount = UpdateSelectTotal.Invoke(troop.type_id, currentCount, troop.count);
		SetTroopCount();
	}
	
	public void OnSub()
	{
		currentCount--;
		currentCount = UpdateSelectTotal.Invoke(troop.type_id, currentCount, troop.count);
		SetTroopCount();
	}
	
	public void OnSlider()
	{
		if( Mathf.Abs(sliderValue - slider.value) <= float.Epsilon )
		{
			return;
		}
	
		if( isLock )
		{
			return;
		}
			
		if( troop != null )
		{
			// Rounds up, so with 250 troops a slider at 0.501 gives 126 rather than 125.
			currentCount = Mathf.CeilToInt(troop.count * slider.value);
			currentCount = UpdateSelectTotal.Invoke(troop.type_id, currentCount, troop.count);	
			SetTroopCount();
		}
	}
	
	public void OnInputChangeValue()
	{
		if( isLock )
		{
			return;
		}
		
		if( string.IsNullOrEmpty(txtNum.value) )
		{
			txtNum.value = "0";
		}
		
		int typedCount = 0;
		int.TryParse(txtNum.value.Replace(",", ""), out typedCount);
		// Commas from the formatted display are stripped first, and unparsable text leaves 0. The
		// result is then limited to 0..troop.count, so "1,234" with 1000 troops gives 1000.
		currentCount = Mathf.Clamp(typedCount, 0, troop.count );
		currentCount = UpdateSelectTotal.Invoke(troop.type_id, currentCount, troop.count);
		SetTroopCount();
	}
}
