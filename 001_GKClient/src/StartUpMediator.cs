/*
 * Mediator for the startup screen. It starts the startup command and the fake progress, either at
 * once or after dev login. It forwards loading notifications to the progress bar and the error
 * alert, and runs one-time cleanup when the bar completes.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using SELSAVIO.MVC;

public class StartUpMediator : Mediator {
    public const string NAME = "StartUpMediator";
    
    public StartUpMediator(object viewComponent)
        : base(NAME, viewComponent) {
    }

    public override void OnRegister() {
        StartUp.ProgressCompleteHandler += ProgressCompleteHandler;
        if (GKVersion.IsDev) {
            // Dev builds defer initialization until StartUp raises OnLoginHandler.
            StartUp.OnLoginHandler += (sender, e) => {
                InitializeController();
            };
        } else {
            InitializeController();
        }
    }

    public override void OnRemove() {
        Facade.RemoveCommand("startUpNotification");
    }

    void InitializeController() {

        // The command is registered before the notification that triggers it is sent, and OnRemove
        // unregisters it.
        Facade.RegisterCommand("startUpNotification", () => {
            return new StartUpCommand();
        });

        SendNotification(new DefaultNotication("startUpNotification"));
        //fake percent
        StartUp.progress.StartDummyPercent();
    }

    #region 重写观察

    public override IDictionary<string, Action<INotification>> ListNotificationInterests() {

        return new Dictionary<string, Action<INotification>>() {
			{"loadingNotification", LoadingProgress},
			{"LOADING_OK", (INotification arg) => {
				// LOADING_OK completes the bar only if a report of 100% has already arrived.
				StartUp.progress.oncomplete();
			}},
			{"loadingMessageNotication", LoadingMessage},
			{"start_up_net_error",NetError},
			{"hide_start_up_net_error",(INotification arg)=>{
				StartUp.alert.gameObject.SetActive(false);
			}},
		};
    }

    #endregion

    #region Notilistener
    void LoadingProgress(INotification noti) {
        var obj = noti as LoadingNotication;
        StartUp.progress.SetProgress(obj.Percent);
    }

    void LoadingMessage(INotification obj) {

    }

    void NetError(INotification obj) {
		var data = obj as NetErrorNotication;
        StartUp.alert.gameObject.SetActive(true);

		// A level that converts to true shows the red style; otherwise the normal style shows.
		StartUp.alert.red.gameObject.SetActive(Convert.ToBoolean(data.level));
		StartUp.alert.normal.gameObject.SetActive(!Convert.ToBoolean(data.level));
        StartUp.alert.gameObject.SetActive(true);
		StartUp.alert.setData(data.info);
    }
    #endregion

    /// <summary>
    /// Runs once: it unsubscribes itself, then stops the loading music that StartUp started.
    /// </summary>
    void ProgressCompleteHandler(object sender, System.EventArgs e) {
        Settings.InitDone = true;//初始化完成与否标志
        StartUp.ProgressCompleteHandler -= ProgressCompleteHandler;
        SoundManager.Instance.StopSound(StartUp.LoadingSound);
    }

    private StartUp StartUp {
        // Null when the view component is not a StartUp.
        get { return base.ViewComponent as StartUp; }
    }
}
