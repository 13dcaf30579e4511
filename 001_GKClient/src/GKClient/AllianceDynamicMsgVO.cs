namespace GKClient
{
	public class AllianceDynamicMsgVO 
	{	
		//动态	
		public string msg;

		//消息发生时间
		public int time;

		//消息类型 0.玩家改名  1.玩家被驱逐  2.玩家下线离开(弃用) 3.玩家踢出 4.玩家现身 5.玩家加入盟会 6.玩家离开盟会 7.翻篇战报日志 8. 晋升职位 
		public int type;

		public AllianceDynamicMsgVO()
		{

		}
	}
}
