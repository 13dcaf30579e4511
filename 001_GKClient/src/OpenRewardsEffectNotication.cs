/*
 * Always posts PLAY_REWARDS_EFFECT with a Vector3 position, the received rewards and an optional
 * item-difference map.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class OpenRewardsEffectNotication: Notification
{
	public const string PLAY_REWARDS_EFFECT = "playRewardsEffect";

	/// <summary>
	/// diffs defaults to null, so receivers must allow for a missing itemdiffs map.
	/// </summary>
	public OpenRewardsEffectNotication (Vector3 position, ApiReceiveRewardsVO rewards, Dictionary<string, int> diffs = null) : base(PLAY_REWARDS_EFFECT)
	{
		this.position = position;
		this.rewards = rewards;
        this.itemdiffs = diffs;
	}
	public Vector3 position;
	public ApiReceiveRewardsVO rewards;
    public Dictionary<string, int> itemdiffs;
}
