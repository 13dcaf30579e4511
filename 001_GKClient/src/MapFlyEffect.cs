/*
 * Shows floating reward feedback on the map: for each resource difference it starts a collection
 * effect and spawns a +amount popup. Each difference is a long array holding a resource type first
 * and an amount second. Create builds each popup from the prefab under the chrome at the given
 * position, and a coroutine delay staggers the popups before MapFlyText.Play fills them in.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GKServer;
using SELSAVIO.MVC;

public class MapFlyEffect : MonoBehaviour {
	public MapFlyText flyTextPrefab = null;

	/// <summary>
	/// A rewards notification is sent only when there is an inventory. Each diff then gets its loop
	/// index as a delay step, so the third popup (index 2) appears 1 second later.
	/// </summary>
	public void PlayExploreAnim(Vector3 NGUIpos, ApiReceiveRewardsVO rewards, List<long[] > m_diffs, Dictionary<string ,int > m_diffItems) {
		if (rewards != null && rewards.inventory != null) {
			Facade.Instance.SendNotification(new OpenRewardsEffectNotication (NGUIpos, rewards, m_diffItems));
		}

		for (int i=0; i<m_diffs.Count; i++) {
			MainGame.Instance.chrome.collectionEffect.collectionExplore (NGUIpos, m_diffs[i]);
			PlayFlyText (NGUIpos, m_diffs[i], i);
		}
	}

	public void PlayCollectResAnim(Vector3 NGUIpos, long[] m_diff, float orthographicSize) {
		PlayFlyText (NGUIpos, m_diff, 0);
		// The popup starts at once because index 0 gives no delay, and the collection effect
		// follows 0.3 seconds later.
		StartCoroutine (delayCollectResAnim (NGUIpos, m_diff, orthographicSize, 0.3f));
		
	}
	
	public void PlayFlyText(Vector3 NGUIpos, long[] text, int index) {
		// Convert.ToInt32 throws OverflowException if either value is outside int range.
		StartCoroutine(Play(NGUIpos, System.Convert.ToInt32(text[1]), GetSpriteName(System.Convert.ToInt32(text[0])), null, index));
	}

	private string GetSpriteName(int type){
		switch ((ResourceConstants)type) {
		case ResourceConstants.FOOD:
			return "ico_food";
		case ResourceConstants.WOOD:
			return "ico_wood";
		case ResourceConstants.STONE:
			return "ico_stone";
		case ResourceConstants.ORE:
			return "ico_ore";
		case ResourceConstants.GOLD:
			return "ico_gold";
		}

		// Unknown types give an empty name, which makes MapFlyText show its texture instead, and
		// here that texture is null.
		return string.Empty;
	}
	
	private IEnumerator Play(Vector3 resPos, int num, string s_name, Texture texture, int index) {
		yield return new WaitForSeconds(index * 0.5f);
		
		MapFlyText flyText = Create(resPos);
		flyText.Play(num, s_name, texture);
	}

	private IEnumerator delayCollectResAnim(Vector3 NGUIpos, long[] m_diff, float orthographicSize, float delay)
	{
		yield return new WaitForSeconds(delay);
		MainGame.Instance.chrome.collectionEffect.collectionExplore (NGUIpos, m_diff, orthographicSize);
	}
	
	private MapFlyText Create(Vector3 pos) {
		MapFlyText flyText = (MapFlyText)Instantiate(flyTextPrefab);
		flyText.gameObject.transform.parent = MainGame.Instance.chrome.transform;
		flyText.gameObject.transform.Reset ();
		flyText.gameObject.transform.position = pos;
		flyText.gameObject.SetActive (true);
		return flyText;
	}

}
