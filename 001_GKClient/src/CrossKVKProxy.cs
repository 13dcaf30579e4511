/*
 * Holds the cross-kingdom event record last received from the server and answers whether that
 * event is in its preview window or open for a kingdom at the current server time. SeedCrossServer
 * replaces the whole record and sends an ACTIVE_CROSS_CHANNEL chat notification carrying the
 * first-time flag. OnRegister starts from an empty record and OnRemove drops it.
 */
using UnityEngine;
using System;

using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using SELSAVIO.AssetBundles;


public class CrossKVKProxy : Proxy
{
	public new const string NAME			= "CrossKVKProxy";

	public GKServer.kvkCrossDataVO crossData;

	public CrossKVKProxy() : base(NAME, null)
	{
		
	}

	public override void OnRegister()
	{
		crossData =new GKServer.kvkCrossDataVO();
	}

	public override void OnRemove()
	{
		crossData =null;
	}

	public static CrossKVKProxy Instance
	{
		get
		{
			return Facade.Instance.RetrieveProxy(NAME) as CrossKVKProxy;
		}
	}

	public void SeedCrossServer(GKServer.kvkCrossDataVO vo,bool isFirst)
	{
		crossData =vo;
		
		SendNotification (new ChatNotification( "ACTIVE_CROSS_CHANNEL" ,isFirst));
	}

	public bool isPreOpenCross()
	{
		if (crossData.is_open ==0)
		{
			return false;
		}
		return crossData.cross_world_list.Contains (GKGameVO.kid) && Settings.ServerTime >=crossData.show_time 
				&& Settings.ServerTime <=crossData.show_end_time;

		
	}
	/// <summary>
	/// A kid of -1 means the player's own kingdom. The result is true only when is_open is nonzero,
	/// the kingdom is in cross_world_list and server time lies in start_time..end_time inclusive;
	/// for example, start 100 and end 200 make 200 open and 201 closed.
	/// </summary>
	public bool IsOpenCross(int kid = -1)
	{
		if (crossData == null ||  crossData.is_open ==0)
		{
			return false;
		}
		kid = kid==-1?GKGameVO.kid:kid;
		
		return crossData.cross_world_list.Contains (kid) && Settings.ServerTime >=crossData.start_time 
				&& Settings.ServerTime <=crossData.end_time;

		
	}

	public bool canCross(int targetKingdom )
	{
		if (CityProxy.Instance.isCrossKVK())
		{
			//当前是跨服服无法再次跨服
			return false;
		}
		return IsOpenCross(targetKingdom);
	}
	
	public int endTime
	{
		get{ return crossData.end_time - Settings.ServerTime; }
	}
}
