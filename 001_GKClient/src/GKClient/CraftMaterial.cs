/*
 * Plain data holder of three ints: pos, m_id and count, with no behavior.
 */
using UnityEngine;
namespace GKClient{
	public class CraftMaterial
	{
		public int pos;
		public int m_id;
		public int count;
	}
}
