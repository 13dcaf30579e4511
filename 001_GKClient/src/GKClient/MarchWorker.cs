/*
 * Plain march record holding start, corner and end coordinates, troops, rally times, resource
 * amounts, building job times and dragon data, plus two derived read-only properties.
 */
namespace GKClient {
	public class MarchWorker {
		public int start_x;
		public int start_y;
		public int end_x;
		public int end_y;
		public int corner_x;
		public int corner_y;
		public System.Collections.Generic.Dictionary<string, int> troops;
		public int last_march_type;
		public int march_type; // type of current march
		public int target_objtype; // type of target's map object
		public long target_objid; // id of target's map object
		public int route_id;
		public long rally_job_id;
		public int rally_job_subtype;
		public int rally_start_time;
		public int rally_end_time;
		public int res_amount;
		public int res_amount_got;
		public int building_typeid;
		public int building_value;
		public int building_job_to_value;
		public int building_job_start_time;
		public int building_job_end_time;
		public int building_place_time;
		public int building_create_done_time;
		public int dragon_type;
		public int dragon_level;
	
		/// <summary>
		/// Subtracts start from end: a start of 1000 and an end of 1300 give 300, and an end before
		/// the start gives a negative value.
		/// </summary>
		public int rally_duration {
			get {
				return rally_end_time - rally_start_time;
			}
		}

		/// <summary>
		/// Adds the two amounts: 500 and 200 give 700.
		/// </summary>
		public int res_total {
			get { 
				return res_amount + res_amount_got;
			}
		}
	}
}
