/*
 * Fills one bonus row. If there is a value label and bonusValue is positive, the name is shown
 * bare and the value reads "+ 5" or "+ 5%", depending on isValue. Otherwise the name gets a "+ "
 * prefix and any value label is cleared.
 */
using UnityEngine;  using System.Collections;  public class ReportBonusItem : MonoBehaviour {  	public UILabel lblBonus;  	public UILabel lblBonusValue;  
	public UISprite imgArrow;  
	public void SetData (string bonusName,bool displayArrow, float bonusValue = -1, bool isValue=true)	 {  		lblBonus.text = "+ "+bonusName;  		imgArrow.gameObject.SetActive (displayArrow);  		if (lblBonusValue != null) {  			if (bonusValue > 0) {  				lblBonus.text = bonusName;  				lblBonusValue.text = "+ "+bonusValue+(isValue?string.Empty:"%");  			}  else  				lblBonusValue.text = string.Empty;  		}  	}  }  
