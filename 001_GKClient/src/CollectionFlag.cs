/*
 * Handles taps and timer updates for a flag shown over a city building. OnCollection checks the
 * isHelp, isSmallGame and isPeddler flags in that order. If none is set, it acts on a building
 * worker or collects from buildVO, sending messages up the hierarchy so a parent can react.
 * SetFreeStatus compares the worker's remaining time with the free threshold from ItemProxy to
 * hide or show the flag and to fire the help callbacks.
 */
using GKClient;
using System;
using UnityEngine;

public class CollectionFlag : MonoBehaviour
{
	public BuildingVO buildVO;
	public Worker worker;
	public CircleProgress circle = null;
    public bool isHelp;
    public bool isSmallGame;
    public bool isPeddler;
    public Action showHelpCallBack;
    public Action removeHelpCallBack;

	public void OnClick()
	{
        // Taps act only while FTEComplete is false. Any other path has to call OnCollection
        // directly.
        if (!PlayerProxy.Instance.FTEComplete)
		    this.OnCollection();
	}

	public void OnCollection()
	{
        if (isHelp)
        {
            SendMessageUpwards("OnAllianceHelpClick", worker, SendMessageOptions.DontRequireReceiver);
        }
        else if (isSmallGame)
        {
            GKFrameManager.Instance.Show("small_game_board_dialog", "small_game_board_content", null, "popbigwindow");
        }
        else if (isPeddler)
        {
            if (this.gameObject.name == "MerchantPeddler")
            {
                CityProxy.Instance.ReadyHidePeddlerFlag();
                GKFrameManager.Instance.Show("city_market_dialog", "city_market_content", null, "popbigtabwindow");
            }
        }
        else
        {
            // For a building worker with time left, this asks for the free finish. Once the time
            // is up, the flag only hides.
            if(worker != null && worker.type == WorkerType.BUILDING) {
				if(worker.Lefttime > 0) {
					CityProxy.Instance.PressFreeJob(worker);
				}else {
					this.gameObject.SetActive(false);
				}

				return;
			}

            if (buildVO != null)
            {
                // The blacksmith with a full equipment store opens the unlock prompt, and the flag stays.
                if (buildVO.type_id == (int)BuildingConstants.BLACKSMITH && EquipProxy.Instance.isEquipmentSlotFull())
                {
                    EquipProxy.Instance.showStorageboxSlotUnlock();
                }
                else
                {
                    SendMessageUpwards("OnCollectionClick", buildVO, SendMessageOptions.DontRequireReceiver);
                    Destroy(this.gameObject);
                }
            }
        }
	}
    
	public virtual void SetPrecent(float percent)
	{
		if (circle != null)
		{
			circle.SetPercent(percent);
		}
	}
    public virtual void SetFreeStatus()
    { 
        if (ItemProxy.Instance == null)
        {
            return;
        }

        if(worker != null) {
			
			// Above the free threshold the flag hides and the help callback fires. At zero or
			// below it hides. In between it shows and the remove-help callback fires.
			if(worker.Lefttime > ItemProxy.Instance.getBuildingFreeTime()) {
				
				//hide 
				if(this.gameObject.activeSelf) {
					HideFree();
				}
				
				if(showHelpCallBack != null) {
					showHelpCallBack();
				}
				
			}else if(worker.Lefttime <= 0) {
				
				//hide 
				HideFree();
			}else{
				if(this.gameObject.activeSelf == false) {
					this.gameObject.SetActive(true);
				}
				
				if(removeHelpCallBack != null) {
					removeHelpCallBack();
				}
			}
		}
    }
    private void HideFree()
    {
        if (this.gameObject != null)
        {
            this.gameObject.SetActive(false);
            // Besides being deactivated, the flag is moved to local x = −1000.
            this.gameObject.transform.localPosition = new Vector3(-1000, 0, 0);
        }
    }

    private void cickFreeCallback()
    {
        MainGame.Instance.city.cityUI.RemoveFreeFinal(worker.id);
    }
}
