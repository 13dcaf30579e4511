/*
 * Builds the start-up sequence as a macro command made of sub-command factories, and turns Unity's
 * logging on or off by build type.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;

public class StartUpCommand : MacroCommand
{
    public StartUpCommand() {
    }

    public override void Execute(INotification notification)
    {
        base.Execute(notification);
    }

    /// <summary>
    /// The order matters: proxies first, then the sound step, network error routes, SDK login, the
    /// loading-chain commands, and finally FTECommand.
    /// </summary>
    protected override void InitializeMacroCommand()
    {
        AddSubCommand(() => { return new ModelCommand(); });
        AddSubCommand(() => { return new SoundCommand(); });
        AddSubCommand(() => { return new NetCommand(); });
        AddSubCommand(() => { return new SDKCommand(); });
        AddSubCommand(() => { return new AfterNetConnectCommand(); });
        AddSubCommand(() => { return new FTECommand(); });


        // Unity's default logger prints only in dev builds.
        if (GKVersion.IsDev)
        {
            Debug.logger.logEnabled = true;
        }
        else
        {
            Debug.logger.logEnabled = false;
        }
    }
}
