/*
 * Models a context menu. MenuListItemVO holds the entries plus three title strings and the map
 * position, object and march line it was opened for. Each MenuItemVO carries one entry's label,
 * description, sprite, action and optional icon hook.
 */
using UnityEngine;
using System.Collections.Generic;
using GKClient;

namespace GKView
{
	/// <summary>
	/// 菜单列表VO
	/// </summary>
	public class MenuListItemVO : GKViewVO
	{
		/// <summary>
		/// 菜单列表VO
		/// </summary>
		public List<MenuItemVO> menuList;

		/// <summary>
		/// Always starts with three empty slots, which Clear resets in place.
		/// </summary>
		public List<string> titles = new List<string> (){ string.Empty, string.Empty, string.Empty };
		public object obj;
		public int x;
		public int y;
		public MarchLineVO marchLine;

		public MenuListItemVO ()
		{
			menuList = new List<MenuItemVO> ();
		}

		public void Add (MenuItemVO itemVO)
		{
			this.menuList.Add (itemVO);
		}

		/// <summary>
		/// Empties the entries and blanks every title while keeping the title count.
		/// </summary>
		public void Clear ()
		{
			menuList.Clear ();
			int count = titles.Count;
			for (int i = 0; i < count; i++) {
				titles [i] = string.Empty;
			}
		}
	}

	public class MenuItemVO
	{
		public string title;
		public string spriteName;
		public System.Action action;
		public System.Action<UISprite> processIco = null;
		public bool enable;
		public string desc;
		public string color;

		/// <summary>
		/// Entries are enabled unless told otherwise and get the default color string when none is
		/// given.
		/// </summary>
		public MenuItemVO (string title, string desc, string spriteName, System.Action action, bool enable = true, System.Action<UISprite> processIco = null, string color = "47FDFFFF")
		{
			this.title = title;
			this.desc = desc;
			this.spriteName = spriteName;
			this.action = action;
			this.enable = enable;
			this.processIco = processIco;
			this.color = color;
		}
	}
}
