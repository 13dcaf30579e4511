/*
 * Holds the reinforcement capacity of one map object at x, y and names the object's kind for
 * display.
 */
namespace GKView
{
	public class EmbassyCapacityVO
	{
		public int totalCapacity;
		public int usedCapacity;
		public int x;
		public int y;
		public long objid;
		public int objType;
		public int objTypeId;

		public EmbassyCapacityVO (int total, int used, int x, int y, long objId, int objtype = -1, int objtypeid = -1)
		{
			totalCapacity = total;
			usedCapacity = used;
			this.x = x;
			this.y = y;
			this.objid = objId;
			// Callers that leave objtype at -1 get type 2.
			if (objtype == -1) {
				objtype = 2;
			}
			this.objType = objtype;
			this.objTypeId = objtypeid;
		}

		public int leftCapacity {
			get {
				// Clamped at zero: total 10 with 12 used gives 0, not -2.
				int value = totalCapacity - usedCapacity;
				return value < 0 ? 0 : value;
			}
		}

		public string TypeName {
			get {
				string typeName = string.Empty;
				// Alliance buildings are named by objTypeId; types other than city, throne and
				// alliance building give an empty name.
				switch ((MapTypeConstants)objType) {
				case MapTypeConstants.CITY:
					typeName = SELSAVIO.I18N.I18n.T ("building.castle.name");
					break;			
				case MapTypeConstants.THRONE:
					typeName = SELSAVIO.I18N.I18n.T ("common.thronerally.display");
					break;
				case MapTypeConstants.ALLIANCE_BUILDING:
					typeName = GKClient.AllianceBuildingVO.GetBuildingNameByTypeId (objTypeId);
					break;
				}
				return typeName;
			}
		}
	}
}
