/*
 * Two plain holders, each wrapping one string-keyed int dictionary of troops.
 */
namespace GKClient {
	public class HospitalWorker {
		public System.Collections.Generic.Dictionary<string, int> troops;
	}

	public class HealTroops {
		public System.Collections.Generic.Dictionary<string, int> troop_list;
	}
}
