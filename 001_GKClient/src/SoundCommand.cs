/*
 * Only records INIT_SOUND as the current loading step in StartUpProxy, which ModelCommand
 * registers in the sub-command added before this one.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.MVC;

public class SoundCommand : SimpleCommand
{
    public SoundCommand() {
    }

    public override void Execute(INotification notification)
    {
        InitSound();
    }

    private void InitSound()
    {
        StartUpProxy.Instance.LoadingStep = LoadingStep.INIT_SOUND;
    }
}
