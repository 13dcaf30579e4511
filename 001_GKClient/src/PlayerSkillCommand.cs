/*
 * Requests the player's skills from the game server and seeds SkillProxy in the reply callback. It
 * then sends gdsAllianceResearchNotification outside that callback, so research seeding does not
 * depend on this reply.
 */
using System.Collections.Generic;
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.Net;
using GKServer;

public class PlayerSkillCommand : SimpleCommand
{
    public PlayerSkillCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----PlayerSkillCommand----");

        var data = new Dictionary<string, object>();

        GKNet.Instance.Send<ReceiveInitSkillVO>(NetAPI.GAME_SERVER, NetAPI.SendAPI.INIT_PLAYER_SKILL, data, obj => {
            SkillProxy.Instance.SeedPlayerSkills(obj.skills);
        }, null, false);

        SendNotification(new DefaultNotication("gdsAllianceResearchNotification"));
    }
}
