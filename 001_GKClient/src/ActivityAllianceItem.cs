/*
 * Shows one row of the alliance points ranking: player name, comma-formatted points, avatar and
 * rank.
 */
using UnityEngine;
using GKView;

public class ActivityAllianceItem : ViewListItem{

	public static string TypeName = "ActivityAllianceItem";
	public UILabel lblName;
	public UILabel lblPoint;
	public UISprite rank;
	public UILabel lblRank;
	public UITexture ico;

	public override string Type{
		get{return TypeName;}
	}

	/// <summary>
	/// Assigning Data stores the object and redraws the row from it as an
	/// Activity_PaymentAlliancePointVO.
	/// </summary>
	public override object Data{
		set{
			this.data = null;
			this.data = value;
			SetData(this.data as Activity_PaymentAlliancePointVO);
		}
		get{return this.data;}
	}

	public void SetData(Activity_PaymentAlliancePointVO vo){
		lblName.text = vo.player_name;
		lblPoint.text = ExtraMethods.FormatWithComma(vo.point);
		lblRank.gameObject.SetActive(false);
		rank.gameObject.SetActive(true);
		// The avatar arrives through a callback, so its texture can appear after the rest of the
		// row is filled.
		PlayerProxy.Instance.loadIconTexture(vo.avatar,(Texture2D obj) => {
			ico.mainTexture = obj;
		});
		// Orders 1 to 3 keep the medal sprite; any other order, for example 12, hides the sprite
		// and shows "12" in the label instead.
		if(vo.order == 1){
			rank.spriteName = "rank_1";
		}
		else if(vo.order == 2){
			rank.spriteName = "rank_2";
		}
		else if(vo.order == 3){
			rank.spriteName = "rank_3";		
		}
		else{
			lblRank.gameObject.SetActive(true);
			lblRank.text = ExtraMethods.FormatWithComma(vo.order);
			rank.gameObject.SetActive(false);
		}
	}
}
