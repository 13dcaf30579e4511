/*
 * Routes screen-level notifications to widgets on the GKScreen view: toasters and broadcasts, the
 * HUD message, the cloud overlay with its sound, the transfer icon and the full-screen indicator.
 * ListNotificationInterests maps each notification name to a handler, and every handler reaches
 * the view through the GKScreen property. Several callers share the full-screen indicator, so
 * their show and hide requests are counted in screenIndicatorCount, and a restart notification can
 * overwrite that count directly. The cloud handlers share the sound field so that hiding stops the
 * sound the last show started.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using SELSAVIO.MVC;

public class GKScreenMediator:Mediator
{
	public const string NAME = "GKScreenMediator"; 

    /// <summary>
    /// Sound started by ShowCloud. HideCloud stops it and sets the field back to null, so a second
    /// hide does nothing.
    /// </summary>
    SoundManager.Sound sound = null;


	public GKScreenMediator (object viewComponent):base(NAME,viewComponent)
	{
	}
	
	public override void OnRegister ()
	{	
	}
	
	public override void OnRemove ()
	{
	}

    /// <summary>
    /// Number of outstanding counted show requests for the full-screen indicator. The value -999
    /// makes ShowScreenIndicator ignore every request until a restart or a counted hide changes it.
    /// </summary>
    private int screenIndicatorCount = 0;

	public override IDictionary<string, Action<INotification>> ListNotificationInterests ()
	{
		var mapping = new Dictionary<string, Action<INotification>>();
		mapping.Add("ShowHudNotication",ShowHUD);
		mapping.Add("show_cloud",ShowCloud);
		mapping.Add("hide_cloud",HideCloud);
        mapping.Add("show_screen_indicator", ShowScreenIndicator);
        mapping.Add("hide_screen_indicator", HideScreenIndicator);
        mapping.Add("restart_screen_indicator", RestartScreenIndicator);
        mapping.Add(TransferIconNotification.SHOW_TRANSFER_ICON, ShowTransferIcon);
        mapping.Add(TransferIconNotification.HIDE_TRANSFER_ICON, HIdeTransferIcon);
        mapping.Add("ShowBroadcastNotication", ShowBroadCast);
        mapping.Add("SHOW_TOASTER", ShowToaster);
		return mapping;
	}

    private void ShowBroadCast(INotification noti)
    {
        GKScreen.toaster_factory.AddBroadcast((noti as ShowBroadcastNotication).broadCast);
    }

    //飘字提示
    void ShowToaster(INotification noti)
    {
        ToasterNotification obj = noti as ToasterNotification;
        if (obj.delayTime == 0)
        {
            CallToasterView(obj.strMsg, obj.strIcon);
        }
        else
        {
            // Delayed toasters run as a coroutine on the GKScreen component, so they depend on
            // that object staying active until the delay ends.
            GKScreen.StartCoroutine(CallToasterViewDelay(obj.strMsg, obj.strIcon, obj.delayTime));
        }

    }

    public void CallToasterView(string msg, string icon)
    {
        GKScreen.toaster_factory.AddToaster(msg, icon);
    }

    public IEnumerator CallToasterViewDelay(string msg, string icon, float time)
    {
        yield return new WaitForSeconds(time);
        CallToasterView(msg, icon);
    }

    

    void ShowCloud(INotification obj)
    {
        GKScreen.cloud.Show(null);
        sound = SoundManager.Instance.PlaySound("sfx_switch", "switch", 0, true);
    }
    
    void HideCloud(INotification obj)
    {
        GKScreen.cloud.Hide();
        if(sound != null)
        {
            SoundManager.Instance.StopSound(sound);
            sound = null;
        }
    }
    
    void ShowHUD(INotification obj)
    {
        GKScreen.hud.Add((obj as HUDNotification).Message, new Color(1.0f, 0.0f, 0.0f), 0.3f);
    }

    /// <summary>
    /// 显示屏幕提示框
    /// </summary>
    /// <param name="obj"></param>
    void ShowScreenIndicator(INotification obj)
    {
        ScreenIndicatorNotification note = (ScreenIndicatorNotification)obj;
        if (screenIndicatorCount == -999)
        {
            return;
        }
        // 检查指示器是否已被完全取消显示
        if (note.isCount)
        {
            // 如果要显示此指示器，计数加1
            screenIndicatorCount++;
            // For a counted request, the indicator is shown only once the count is positive. For
            // example, the first of two counted shows moves the count from 0 to 1 and shows the
            // indicator. The second moves it to 2 and stops at the already-shown check below.
            if (screenIndicatorCount <= 0)
            {
                return;
            }
        }
        else if (note.isNet)
        {
            // A network request resets the count. Further down it also skips the already-shown
            // check, so it reaches NetIndicatorManager even while the indicator is up.
            this.screenIndicatorCount = 0;
        }
        else
        {
            // An uncounted, non-network request shows the indicator only when no counted request
            // is outstanding.
            if (screenIndicatorCount != 0 && !note.isNet)
            {
                return;
            }
        }
        
        // 检查是否已显示，如果已显示则强制遮断
        if (GKScreen.isShowFullIndicator && !note.isNet)
        {
            return;
        }

        GKScreen.SetIndicatorVisible(true);
        NetIndicatorManager.Instance.ShowIndicator("FULL_SCREEN",
            new NetIndicatorVO()
            {
                trigger = GKScreen.indicatorMask,
                POS = INDICATOR_POS.SCREEN,
                Mask = true,
                delay = 0,
                Depth = 999,
                isNet = note.isNet,
            });
    }

    /// <summary>
    /// 隐藏屏幕提示框
    /// </summary>
    /// <param name="obj"></param>
    void HideScreenIndicator(INotification obj)
    {
        ScreenIndicatorNotification note = (ScreenIndicatorNotification)obj;
        if (note.isCount)
        {
            // 如果要取消显示此指示器，计数减1
            screenIndicatorCount--;
            // Clamping keeps extra hides from driving the count negative, and it also turns the
            // -999 value back into 0. With a count of 2, the first counted hide leaves 1 and
            // returns, and only the second hides the indicator.
            if (screenIndicatorCount < 0)
            {
                screenIndicatorCount = 0;
            }
            if (screenIndicatorCount > 0)
            {
                return;
            }
        }
        else if(screenIndicatorCount != 0)
        {
            return;
        }
        // 检查是否已隐藏，如果已隐藏则返回
        if (!GKScreen.isShowFullIndicator)
        {
            return;
        }

        GKScreen.SetIndicatorVisible(false);
        NetIndicatorManager.Instance.HideIndicator("FULL_SCREEN");
    }

    /// <summary>
    /// 重启屏幕提示框
    /// </summary>
    /// <param name="obj"></param>
    void RestartScreenIndicator(INotification obj)
    {
        ScreenIndicatorNotification note = obj as ScreenIndicatorNotification;
        // Overwrites the count with the sender's value, then hides any visible indicator whatever
        // that value is.
        screenIndicatorCount = note.cur_count;
        if (!GKScreen.isShowFullIndicator )
            return;

        GKScreen.SetIndicatorVisible(false);
        NetIndicatorManager.Instance.HideIndicator("FULL_SCREEN");
    }

    /// <summary>
    ///显示转换webView状态
    /// </summary>
    /// <param name="obj"></param>
    void ShowTransferIcon(INotification obj)
    {
        TransferIconNotification note = obj as TransferIconNotification;
        GKScreen.transfer.Show(note.tips);
    }
    /// <summary>
    /// 隐藏转换webView状态
    /// </summary>
    /// <param name="obj"></param>
    void HIdeTransferIcon(INotification obj)
    {
        GKScreen.transfer.Hide();
    }

    
    public GKScreen GKScreen
    {
        get
        {
            // Returns null when the view component is not a GKScreen.
            return ViewComponent as GKScreen;
        }
    }
    
}
