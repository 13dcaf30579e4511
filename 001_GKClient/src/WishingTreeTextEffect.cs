/*
 * Plays a one-shot number popup. The obtained amount scales up; when the crit exceeds 1 a
 * multiplier label follows; then the panel fades and the object destroys itself. Each step is
 * started from the completion callback of the previous tween, and Dispose kills any remaining
 * tweens before destruction.
 */
using UnityEngine;
using SELSAVIO;
using SELSAVIO.APP_VERSION;

public class WishingTreeTextEffect : MonoBehaviour {

    public UIPanel panel;
    public UILabel lblCrit;
    public UILabel lblObtain;

    GoTween TweenObtain;
    GoTween TweenCrit;

    public void Play(int Obtain, int Crit)
    {
        lblObtain.text = Obtain.FormatWithComma();

        var config = new GoTweenConfig();
        if (AppVersion.IS_ARABIC_VERSION)
        {
            // The negative x scale mirrors the label horizontally in the Arabic version.
            config.scale(new Vector3(-3f, 3f, 3f));
        }
        else
        {
            config.scale(3f);
        }
        config.setIterations(1);
        config.setEaseType(GoEaseType.CircOut);
        config.onComplete(tween =>
        {

            // A crit of 3 shows x3, grows and moves before the fade. A crit of 1 or less goes
            // straight to the fade.
            if (Crit > 1)
            {
                lblCrit.text = "x" + Crit;

                var cfg = new GoTweenConfig();
                if (AppVersion.IS_ARABIC_VERSION)
                {
                    cfg.scale(new Vector3(-2, 2, 2));
                }
                else
                {
                    cfg.scale(2);
                }
                cfg.localPosition(new Vector3(450, 80f, 0));
                cfg.setIterations(1);
                cfg.setEaseType(GoEaseType.CircOut);
                cfg.onComplete(arg =>
                {
                    PlayOff();
                });
                Go.to(lblCrit.transform, 0.4f, cfg);
                lblCrit.gameObject.SetActive(true);
            }
            else
            {
                PlayOff();
            }
        });
        Go.to(lblObtain.transform, 0.4f, config);
        lblObtain.gameObject.SetActive(true);
    }

    public void PlayOff()
    {
        Go.to(panel, 0.5f, new GoTweenConfig().floatProp("alpha", 0).setEaseType(GoEaseType.Linear).setIterations(1).onComplete(
            arg =>
            {
                Dispose();
            }
            ));


    }

    /// <summary>
    /// Kills the tweens on both labels and on the panel first, so none is left targeting destroyed
    /// objects.
    /// </summary>
    public void Dispose()
    {
        Go.killAllTweensWithTarget(lblCrit.transform);
        Go.killAllTweensWithTarget(lblObtain.transform);
        Go.killAllTweensWithTarget(panel);
        Destroy(this.gameObject);
    }
}
