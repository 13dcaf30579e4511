/*
 * Seeds skill data into SkillProxy, then queues playerSkillNotification, which requests the
 * player's skills from the game server.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;
using GKServer;

public class GdsSkillCommand : SimpleCommand
{
    public GdsSkillCommand()
    {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);

        GKLog.Printf("----InitGdsSkillCommand----");
        SkillProxy.Instance.SeedGdsSkills();
        CoroutineSystem.Instance.DelaySendNotification("playerSkillNotification");
    }
}
