/*
 * Holds what a reward popup shows. ObtainViewVO carries the items and display switches, and an
 * optional ObtainHeadViewVO adds a header item with its two texts. ChooseItemVO pairs an item and
 * a count with a callback.
 */
using System.Collections.Generic;
using UnityEngine;
using GKClient;

namespace GKView
{
	public class ObtainViewVO : GKViewVO
	{
		/// <summary>
		/// The only field that can change after construction; all others are readonly.
		/// </summary>
		public System.Action callBack;

		public readonly string title;
		public readonly string btnLabel;
		public readonly bool displayButton;
		public readonly bool playAnim;
		public readonly bool hasEffect;
		public readonly List<ItemVO> items;
		public readonly ObtainHeadViewVO headVO;

		/// <summary>
		/// Only items is required. An empty or null title or button label is replaced here by a
		/// localized default.
		/// </summary>
		public ObtainViewVO (List<ItemVO> items, bool playAnim = true, bool displayButton = true, bool hasEffect = true, ObtainHeadViewVO headVO = null, System.Action callBack = null, string title = "", string btnLabel = "")
		{
			this.items = items;
			this.title = title;
			this.btnLabel = btnLabel;
			this.displayButton = displayButton;
			this.hasEffect = hasEffect;
			this.playAnim = playAnim;
			this.headVO = headVO;
			this.callBack = callBack;
			if (string.IsNullOrEmpty (this.title)) {
				this.title = SELSAVIO.I18N.I18n.T ("common.congratulation");
			}
			if (string.IsNullOrEmpty (this.btnLabel)) {
				this.btnLabel = SELSAVIO.I18N.I18n.T ("common.confirm");
			}
		}
	}

	public class ObtainHeadViewVO
	{
		public readonly ItemVO item;
		public readonly string itemDesc;
		public readonly string exchangeDesc;

		public ObtainHeadViewVO (ItemVO item, string itemDesc, string exchangeDesc)
		{
			this.item = item;
			this.itemDesc = itemDesc;
			this.exchangeDesc = exchangeDesc;
		}
	}

	public class ChooseItemVO
	{
		public readonly ItemVO item;
		public readonly int count;
		/// <summary>
		/// Stays writable, while item and count are fixed at construction.
		/// </summary>
		public System.Action callback;

		public ChooseItemVO (ItemVO item, int count, System.Action callback)
		{
			this.item = item;
			this.count = count;
			this.callback = callback;
		}
	}
}
