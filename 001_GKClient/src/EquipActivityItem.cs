/*
 * One row of the activity board. It shows a group's name, a background and glow color that
 * alternate by row, and the group's monster avatar, loaded asynchronously under a per-row camera.
 * It marks the group with an effect while the crafting worker builds one of its equipment classes,
 * and forwards clicks to the board.
 */
using SELSAVIO;
using GKClient;
using System;
using UnityEngine;

public class EquipActivityItem : ViewListItem
{
	public static string TypeName = "EquipActivityItem";

	public Transform monsterAvatar;

	public GameObject _indicator;

	public UILabel lblActivityName;

	public GameObject effect;

	public Camera camera;

	public UISprite bg;

	public UISprite sprEffect;

	public TweenColor twEffect;

	private EquipActivityVO vo;

	public override string Type => TypeName;

	public override void initUI()
	{
		ExtraMethods.Reset(base.transform);
	}

	public void initData(EquipActivityVO equipVO, Worker worker, int index)
	{
		vo = equipVO;
		lblActivityName.text = vo.Name;
		// Even rows use yellow and odd rows the color (0.4, 0, 1), for both the sprite and the
		// tween's start color.
		if (index % 2 == 0)
		{
			bg.spriteName = "catalogbtn";
			sprEffect.color = Color.yellow;
			twEffect.from = Color.yellow;
		}
		else
		{
			bg.spriteName = "historybtn";
			Color color = new Color(0.4f, 0f, 1f);
			sprEffect.color = color;
			twEffect.from = color;
		}
		// Each row's camera gets its own 0.5-wide clip range: row 0 uses -10 to -9.5, row 3 uses
		// -8.5 to -8.
		camera.nearClipPlane = -10f + (float)index * 0.5f;
		camera.farClipPlane = camera.nearClipPlane + 0.5f;
		// A key per row lets each row's loading indicator be hidden on its own.
		string mutexKey = "monster_level" + index;
		NetIndicatorManager.Instance.ShowIndicator(mutexKey, new NetIndicatorVO
		{
			trigger = _indicator,
			POS = INDICATOR_POS.CUSTOM,
			Mask = false
		});
		MonsterProxy.Instance.loadAvatarAnimator(vo.MonsterAvatar, this, null, delegate(GameObject go)
		{
			NetIndicatorManager.Instance.HideIndicator(mutexKey);
			if (go != null)
			{
				go = UnityEngine.Object.Instantiate(go);
				go.transform.parent = monsterAvatar;
				ExtraMethods.Reset(go.transform);
				float inverseScale = 1f / MainGame.Instance.chrome.transform.parent.localScale.x;
				Vector3 localPosition = go.transform.localPosition;
				// Y is the negated midpoint of the clip range divided by the chrome parent's x
				// scale; row 0 gives 9.75 divided by that scale.
				localPosition.y = -0.5f * (camera.nearClipPlane + camera.farClipPlane) * inverseScale;
				go.transform.localPosition = localPosition;
				NGUITools.SetLayer(go, LayerMask.NameToLayer("Monster"));
			}
			else
			{
				while (monsterAvatar.childCount > 0)
				{
					// DestroyImmediate lowers childCount at once, so the loop ends; a deferred
					// Destroy would leave the count unchanged.
					UnityEngine.Object.DestroyImmediate(monsterAvatar.GetChild(0).gameObject);
				}
			}
		});
		// Without a running job, the effect is left as it was.
		if (worker != null && worker.equipWorker != null && worker.Lefttime > 0)
		{
			int equip_type = worker.equipWorker.equip_type;
			EquipClassGDS equipClassGDS = vo.equips.Find((EquipClassGDS e) => e.EQUIP_CLASS == equip_type);
			effect.SetActive(equipClassGDS != null);
		}
	}

	public void onItemClick()
	{
		// Reaches EquipActivityBoard.clickEquipItem on a parent object.
		SendMessageUpwards("clickEquipItem", vo);
	}
}
