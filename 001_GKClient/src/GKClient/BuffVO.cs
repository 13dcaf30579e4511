/*
 * Wraps a server ApiBuffVO and exposes its fields as properties that read and write straight
 * through to it, so a setter changes the wrapped object itself. LeftTime is endTime minus the
 * current server time in seconds and goes negative once the buff has ended.
 */
using GKServer;

namespace GKClient
{
	public class BuffVO : GKClientVO 
	{
		private ApiBuffVO _apiBuff;



		public BuffVO(ApiBuffVO buffgds)
		{
			this._apiBuff = buffgds;
		}


		public int type
		{
			get { return _apiBuff.type; }
			set { _apiBuff.type = value; }
		}
		
		public int subType
		{
			get { return _apiBuff.sub_type; }
			set { _apiBuff.sub_type = value; }
		}


		public long itemId
		{
			get { return _apiBuff.buff_id; }
			set { _apiBuff.buff_id = value; }
		}

		public int startTime
		{
			get { return _apiBuff.start_time; }
			set { _apiBuff.start_time = value; }
		}

		public int endTime
		{
			get { return _apiBuff.end_time; }
			set { _apiBuff.end_time = value; }
		}
		
		public int status
		{
			get { return _apiBuff.status; }
			set { _apiBuff.status = value; }
		}



		public int LeftTime
        {
            get
            {
                return endTime - Settings.ServerTime;
            }
        }

		public ApiBuffVO ApiBuffVO
		{
			get { return this._apiBuff; }
			set { this._apiBuff = value; }
		}
	}
}
