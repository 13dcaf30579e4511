/*
 * Holds one saved map location (kingdom, x, y, name and type), built either directly or from a
 * server record.
 */
using UnityEngine;
using GKServer;
using GKClient;

namespace GKView
{
	public class BookMarkVO
	{
		public long id;
		public int kingdomId;
		public int x;
		public int y;
		public string name;
		public BookMarkType type;
		public bool isNew;
		public bool showDelete = false;

		public BookMarkVO ()
		{
		}

		/// <summary>
		/// New bookmarks are flagged isNew unless the caller says otherwise.
		/// </summary>
		public BookMarkVO (long id, int kid, int x, int y, string name, BookMarkType type, bool isNew = true)
		{
			this.id = id;
			this.kingdomId = kid;
			this.x = x;
			this.y = y;
			this.name = name;
			this.type = type;
			this.isNew = isNew;
		}

		/// <summary>
		/// Takes kingdomId from world_id; isNew and showDelete are left as they are.
		/// </summary>
		public void Seed (ApiReceiveBookMarkVO vo)
		{
			this.id = vo.id;
			this.kingdomId = vo.world_id;
			this.x = vo.x;
			this.y = vo.y;
			this.name = vo.name;
			this.type = (BookMarkType)vo.type;
		}
	}
}
