/*
 * Always posts SWITCH_SCENE with the target SceneState and a readonly fromUI flag that defaults to
 * false.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class SwitchSceneNotication : Notification
{
	public SwitchSceneNotication(SceneState state, bool fromUI = false) : base(SWITCH_SCENE)
	{
		currentState = state;
        this.fromUI = fromUI;
	}

	public const string SWITCH_SCENE = "SwitchSceneNotication";

	public SceneState currentState;
    public readonly bool fromUI;
}
