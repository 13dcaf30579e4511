/*
 * Controls the chest opening content. OnCreate expects a dictionary with "chest" and "open"
 * entries, keeps both and fills the view. Opening goes from the view's OpenChestHandler to
 * ActivityLoginProxy.LoginChest. In the callback, if the view is still present the rewards are
 * split into fixed and random groups, and a reward effect is sent from each list's background. If
 * the view is gone, the rewards go to the caller's open action instead. Item and resource changes
 * refresh the button, and a new chest list refills the view with the chest of the same type.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.MVC;
using SELSAVIO.I18N;
using GKServer;
using GKClient;

public class ObtainChestMediator : GKContentMediator {
	public new const string NAME = "ObtainChestMediator";
    /// <summary>
    /// The caller's action for received rewards. It is used only when the view no longer exists.
    /// </summary>
    private Action<ApiReceiveRewardsVO> openHandler;
	private LoginChestVO chest;
	
	public ObtainChestMediator(object viewComponent) : base(NAME, viewComponent) {
		
	}
	
	public override void OnRegister() {
		base.OnRegister();
        this.ObtainView.OpenChestHandler += OpenChestHandler;
	}
    
    public override void OnRemove() {
        this.ObtainView.OpenChestHandler -= OpenChestHandler;
        base.OnRemove();
    }

    protected override void OnCreate(object data) {
        Dictionary<string, object> datas = data as Dictionary<string, object>;
        // Both keys must be present, because the dictionary indexer throws KeyNotFoundException
        // for a missing key.
        chest = datas["chest"] as LoginChestVO;
        openHandler = datas["open"] as Action<ApiReceiveRewardsVO>;
        ObtainView.SetData(chest);
    }
    
    public override IDictionary<string, Action<INotification>> ListNotificationInterests() {
		return new Dictionary<string, Action<INotification>>{
			{ "player_item_change", ChangeResource },
			{ "resource_change", ChangeResource },
			{ "get_login_chest_list", delegate(INotification noti) { this.ObtainView.SetData(ActivityLoginProxy.Instance.GetLoginBoxByType((LoginChestType)chest.chest_type)); } },
		};
	}
    
    private void ChangeResource(INotification noti) {
        if(ObtainView != null) {
            ObtainView.UpdateButton();
        }
    }
    private void OpenChestHandler(LoginChestVO chest) {
        ActivityLoginProxy.Instance.LoginChest(ObtainView.btnChest.gameObject, chest, delegate(ApiReceiveRewardsVO rewards) {
            // Without an open action from the caller, the callback does nothing, even while the
            // view is still shown.
            if(openHandler != null) {
                if(ObtainView != null) {
                    OpenRewards(rewards);
                } else {
                    openHandler(rewards);
                }
            }
        });
    }
    private void OpenRewards(ApiReceiveRewardsVO rewards) {
        if(ObtainView == null) {
            return;
        }
        var fixedPos = this.ObtainView.fixListBg.transform.position;
        var randomPos = this.ObtainView.randListBg.transform.position;
        
        var fixedRewards = new ApiReceiveRewardsVO();
        fixedRewards.inventory = new Dictionary<string, int>();
        var randomRewards = new ApiReceiveRewardsVO();
        randomRewards.inventory = new Dictionary<string, int>();
        
        // A reward goes in the fixed group when its key, read as an integer, matches the id of an
        // item in the view's fixItemList. Everything else goes in the random group. Example: keys
        // "1001" and "2002" with item 1001 in fixItemList put 1001 in fixed and 2002 in random. A
        // non-numeric key makes Convert.ToInt32 throw.
        foreach(var pair in rewards.inventory) {
            var find = this.ObtainView.fixItemList.Find(i => i.item != null && i.item.id == Convert.ToInt32(pair.Key)); 
            if(find != null) {
                fixedRewards.inventory.Add(pair.Key, pair.Value);
            } else { 
                randomRewards.inventory.Add(pair.Key, pair.Value);
            }
        }
            
        // An effect is sent only for a group that has something in it, so at most two effects are
        // sent, each starting from its own list background.
        if(fixedRewards.inventory.Count > 0) {
            var oldRewards = GameRewardsProxy.Instance.GetChangeRewards(fixedRewards);
            SendNotification(new OpenRewardsEffectNotication(fixedPos, fixedRewards, oldRewards));
        }
        if(randomRewards.inventory.Count > 0) {
            var oldRewards = GameRewardsProxy.Instance.GetChangeRewards(randomRewards);
            SendNotification(new OpenRewardsEffectNotication(randomPos, randomRewards, oldRewards));
        }
        
        // For a super chest, showHelpshiftRate is also called on ActivityProxy once the effects
        // are sent.
        if (chest.chest_type == (int)LoginChestType.SUPERCHEST) {
            ActivityProxy.Instance.showHelpshiftRate();
        }
        
    }

    public ObtainChestView ObtainView {
        get {
            return ViewComponent as ObtainChestView;
        }
    }
}
