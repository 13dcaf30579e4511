/*
 * Fills the troop stats panel with localized captions and the values from a TroopVO. Attack,
 * defense and HP are drawn as up to five stars, where each rating point is half a star. An odd
 * rating ends with a half-filled star. Power and owned count are formatted with FormatWithComma.
 */
using System;
using UnityEngine;
using SELSAVIO;


/// <summary>
/// Troop info page.
/// </summary>
public class TroopInfoPage : ViewListItem
{
	public static string TypeName = "TroopInfoPage";
	public UILabel lblAttack;
	public UILabel txtAttack;
	public UILabel lblDefense;
	public UILabel txtDefense;
	public UILabel lblHp;
	public UILabel txtHp;
	public UISprite[] AttackStars;
	public UISprite[] DefenseStars;
	public UISprite[] HPStars;
	public UILabel lblPower;
	public UILabel txtPower;
	public UILabel lblSpeed;
	public UILabel txtSpeed;
	public UILabel lblLoad;
	public UILabel txtLoad;
	public UILabel lblUpKeep;
	public UILabel txtUpKeep;
	public UILabel lblOwner;
	public UILabel txtOwner;
	
	public override string Type
	{
		get
		{
			return TypeName; 
		}
	}

	public void SetData(GKClient.TroopVO vo)
	{
		lblAttack.text = SELSAVIO.I18N.I18n.T("common.attack");
		txtAttack.text = vo.Attack.ToString();
		lblDefense.text = SELSAVIO.I18N.I18n.T("common.defense");
		txtDefense.text = vo.Defsense.ToString();
		lblHp.text = SELSAVIO.I18N.I18n.T("common.hp");
		txtHp.text = vo.HP.ToString();

		// Example: a rating of 7 shows (7+1)/2 = 4 stars, and since 7 is odd the fourth is half
		// filled. A rating of 6 shows 3 full stars, and 0 shows none. Each star array needs at
		// least five entries.
		int starCount	= 5;
		int attackStar  = vo.getAttackStars();
		int attackCount = (attackStar + 1) / 2;
		bool attackFlag	= attackStar % 2 == 1;

		int defenseStar  = vo.getDefenseStars();
		int defenseCount = (defenseStar + 1) / 2;
		bool defenseFlag = defenseStar % 2 == 1;

		int hpStar  = vo.getHPStars();
		int hpCount = (hpStar + 1) / 2;
		bool hpFlag = hpStar % 2 == 1;

		for(int i = 0; i < starCount; i++)
		{
			AttackStars[i].gameObject.SetActive(i < attackCount);
			if(i < attackCount)
			{
				// Reset to Simple on every call, because an earlier troop may have left this star
				// as a half-filled one.
				AttackStars[i].type = UIBasicSprite.Type.Simple;
			}
			
			DefenseStars[i].gameObject.SetActive(i < defenseCount);
			if(i < defenseCount)
			{
				DefenseStars[i].type = UIBasicSprite.Type.Simple;
			}
			
			HPStars[i].gameObject.SetActive(i < hpCount);
			if(i < hpCount)
			{
				HPStars[i].type = UIBasicSprite.Type.Simple;
			}
		}

		if(attackFlag)
		{
			// The flag is only set for odd ratings of 1 or more, so attackCount is at least 1 and
			// attackCount - 1 is a valid index.
			AttackStars[attackCount - 1].type = UIBasicSprite.Type.Filled;
			AttackStars[attackCount - 1].flip = UIBasicSprite.Flip.Horizontally;
			AttackStars[attackCount - 1].fillAmount = 0.5f;
		}
		if(defenseFlag)
		{
			DefenseStars[defenseCount - 1].type = UIBasicSprite.Type.Filled;
			DefenseStars[defenseCount - 1].flip = UIBasicSprite.Flip.Horizontally;
			DefenseStars[defenseCount - 1].fillAmount = 0.5f;
		}
		if(hpFlag)
		{
			HPStars[hpCount - 1].type = UIBasicSprite.Type.Filled;
			HPStars[hpCount - 1].flip = UIBasicSprite.Flip.Horizontally;
			HPStars[hpCount - 1].fillAmount = 0.5f;
		}

		lblPower.text = SELSAVIO.I18N.I18n.T("common.power");
		txtPower.text = vo.Power.FormatWithComma();
		lblSpeed.text = SELSAVIO.I18N.I18n.T("common.speed");
		txtSpeed.text = vo.Speed.ToString();
		lblLoad.text = SELSAVIO.I18N.I18n.T("common.load");
		txtLoad.text = vo.Load.ToString();
		lblUpKeep.text = SELSAVIO.I18N.I18n.T("common.upkeep");
		txtUpKeep.text = vo.Upkeep.ToString();
		lblOwner.text = SELSAVIO.I18N.I18n.T("common.owner");
		txtOwner.text = vo.totalCount.FormatWithComma();
	}
}
