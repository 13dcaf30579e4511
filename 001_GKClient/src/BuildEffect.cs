/*
 * Shows one progress bar per effect of a building, comparing the current value with the next level
 * and scaling both against the max level's value. Bars are pooled in sliderList: all are hidden
 * first, then reused by index or cloned from the prefab when the pool is short. The return is the
 * stacked height, effect count times offset, e.g. 3 effects at 50 gives 150.
 */
using System.Collections.Generic;
using System.Linq;
using SELSAVIO;
using GKClient;
using UnityEngine;

public class BuildEffect : MonoBehaviour {

	[SerializeField]
	public ExtProgressbar sliderPrefab;

	public int offset = 50;

	private List<ExtProgressbar> sliderList = new List<ExtProgressbar>();

	public int SetData(BuildingVO build)
	{
		var effects = build.effects;
		var currEffect = BuildingProxy.Instance.GetEffectsByBuildingTypeAndLevel(build.type_id, build.level + 1);
		var maxEffect = BuildingProxy.Instance.GetEffectsByBuildingTypeAndLevel (build.type_id,build.maxLevel);

		foreach (var item in sliderList) {
			item.gameObject.SetActive (false);
		}
		var index = 0;
		foreach (var entry in effects)
		{
			var pair = entry;
			var progressType = pair.Key;
			var value = pair.Value;
			// Both lookups use the current effect's key, so the next-level and max-level maps must
			// hold every key the building has.
			var next = currEffect[progressType];
			var max = maxEffect [progressType];

			ExtProgressbar progressbar = null;
			if (sliderList.Count < index + 1) {
				progressbar =  Instantiate (sliderPrefab);
				progressbar.gameObject.SetActive (true);
				sliderList.Add (progressbar);
			} else {
				progressbar = sliderList [index];
				progressbar.gameObject.SetActive (true);
			}
			var lblText = string.Format("{0}: ", Utils.getPropertyName((int)progressType));
			progressbar.transform.parent = transform;
			progressbar.transform.localScale = Vector3.one;
			progressbar.transform.localPosition = new Vector3(0, -index * offset, 0);

			// An unbuilt building counts as having no current effect, so the whole next value
			// shows as the gain.
			if (build.level == 0) {
				value = 0;
			}

			var diff = Mathf.Abs(next - value);//buff

			// Both fractions share the max, e.g. value 20, next 30 and max 100 give 0.2 and 0.3
			// with suffix +10.
			var currProgressValue = value * 1f / max;
			var nextProgressValue = next * 1f / max;
			var lblHighlight = Mathf.Abs(value)>0 ? (Mathf.Abs(value)).FormatWithComma():string.Empty;
			var propertyType = PropertyProxy.Instance.GetProperyEnum ((int)progressType);
			// Trade tax rate is the one type shown with a minus sign and with isDiffZero set.
			var signal = propertyType == PropertyConstants.TRADE_TAX_RATE ? "-" : "+";
			var isDiffZero = propertyType == PropertyConstants.TRADE_TAX_RATE ? true : false;
			var lblSuffix = diff > 0 ? signal + diff.FormatWithComma() : string.Empty;



			switch (propertyType) {
			case PropertyConstants.TRADE_TAX_RATE:
			case PropertyConstants.ALLIANCE_HELP_TIME://减少联盟帮助时间
			case PropertyConstants.RESOURCE_GETHERING_SPEED://每秒资源获取比率加成
			case PropertyConstants.TRAINING_SPEED://训练速度
			case PropertyConstants.RESEARCH_SPEED://研发速度
				if (!string.IsNullOrEmpty (lblHighlight)) {
					lblHighlight += "%";
				}
				if (!string.IsNullOrEmpty (lblSuffix)) {
					lblSuffix += "%";
				}
				break;
			}
			progressbar.SetValue(lblText,currProgressValue, nextProgressValue, lblHighlight, lblSuffix,isDiffZero);

			index++;
		}
		sliderPrefab.gameObject.SetActive(false);

		return effects.Count * offset;
	}


}
