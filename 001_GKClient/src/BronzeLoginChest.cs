/*
 * Displays one login chest and drives its open button. SetData stores the chest and reruns
 * UpdateUI every second until the chest can be opened or is maxed, switching the button and a
 * looping bounce animation. A click sends the chest upward to ActivityLoginView.OpenChest. The
 * silver and gold chests derive from this class.
 */
using SELSAVIO.I18N;
using GKClient;
using System.Collections.Generic;
using UnityEngine;

public class BronzeLoginChest : MonoBehaviour
{
    public UITexture statebg;
    public UILabel lblName;
    public UITexture texChest;
    public UILabel lblStatus;
    public GameObject openGroup;

    public UIButton btnOpen;
    public UILabel lblBtnOpen;

    protected LoginChestVO chest;
    private GoTweenChain chain;

    public virtual void Awake()
    {
        lblBtnOpen.text = I18n.T("common.open");
        openGroup.gameObject.SetActive(true);
    }

    public virtual void SetData(LoginChestVO chest)
    {
        this.chest = chest;
        lblName.text = I18n.T("common." + chest.ChestName + ".chest");
        UpdateUI();

        // Cancels first so that calling SetData again never runs two timers.
        if (IsInvoking("UpdateUI"))
        {
            CancelInvoke("UpdateUI");
        }
        InvokeRepeating("UpdateUI", 0, 1);
    }

    protected virtual void UpdateUI()
    {
        Dictionary<string, object> param = new Dictionary<string, object>();
        param["count"] = chest.OpenCount;
        param["max"] = chest.OpenMaxCount;

        lblStatus.text = I18n.T("dialogs.loginchest.bronzedesc", param);

        // Both the max and openable branches stop the timer, and only the waiting branch keeps
        // ticking to update the countdown. A new SetData call is needed to resume ticking.
        if (chest.IsReachMaxOpenCount)
        {
            CancelInvoke("UpdateUI");
            Utils.disabledButton(btnOpen);
            lblBtnOpen.text = I18n.T("common.max");
            StopChestEffect();
        }
        else if (chest.IsCanOpen)
        {
            lblBtnOpen.text = I18n.T("common.open");
            CancelInvoke("UpdateUI");
            Utils.enabledButton(btnOpen);
            PlayChestEffect();
        }
        else
        {
            Utils.disabledButton(btnOpen);
            lblBtnOpen.text = Formatter.FormatTime(chest.LeftTime, true);
            StopChestEffect();
        }
    }

    protected void PlayChestEffect()
    {
        // Loops indefinitely: grows to 1.2 over 0.2 s, tilts 12 degrees and back in 0.08 s each,
        // shrinks over 0.2 s, then pauses 1 s, about 1.56 s per cycle.
        chain = new GoTweenChain(new GoTweenCollectionConfig { iterations = -1 });
        chain.append(new GoTween(texChest.transform, 0.2f, new GoTweenConfig().scale(1.2f).setIterations(1)));
        chain.append(new GoTween(texChest.transform, 0.08f, new GoTweenConfig().rotation(new Vector3(0, 0, 12)).setIterations(1)));
        chain.append(new GoTween(texChest.transform, 0.08f, new GoTweenConfig().rotation(new Vector3(0, 0, 0)).setIterations(1)));
        chain.append(new GoTween(texChest.transform, 0.2f, new GoTweenConfig().scale(1f).setIterations(1)));
        chain.appendDelay(1f);
        chain.playForward();
    }

    protected void StopChestEffect()
    {
        // Kills the tweens and resets scale and rotation so the chest is not left frozen
        // mid-bounce.
        Go.killAllTweensWithTarget(texChest.transform);
        if (chain != null)
        {
            Go.removeTween(chain);
            chain = null;
        }
        texChest.transform.localScale = Vector3.one;
        texChest.transform.localRotation = Quaternion.identity;
    }

    public void OnDestroy()
    {
        // Removes the looping tweens that target this chest's texture when the chest is destroyed.
        StopChestEffect();
    }

    public virtual void OnOpenChest()
    {
        this.SendMessageUpwards("OpenChest", chest);
    }
}
