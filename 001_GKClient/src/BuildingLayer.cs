/*
 * Owns the building slots under the city layer. Awake indexes every slot with a non-negative Id,
 * hides the field slots from Id 100 up and the miracle slot 15, and maps each of the six field
 * areas to a block of five slot Ids. Unlock calls reveal those hidden slots, and AddBuilding and
 * ClearBuilding fill and empty slots. While the layer is enabled it is subscribed to EasyTouch
 * tap-up events, which it routes to the slot or building that was tapped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuildingLayer : MonoBehaviour
{
    public const int FIELD_SLOT_AT = 100;
    public const int FIELD_CHUNK = 5;
    public const int FIELD_UPGRAD_BUILD_SLOT = 15;

    public City city;

    public List<Slot> slotList = new List<Slot>();
    private Dictionary<int, Slot> slotDic = new Dictionary<int, Slot>();

    private Dictionary<int, int> fieldSlot = new Dictionary<int, int>();

    private void Awake()
    {
        // Without the inactive flag, only slots that are active at Awake are found. A duplicate Id
        // makes slotDic.Add throw.
        Slot[] temp = this.transform.GetComponentsInChildren<Slot>();
        foreach (Slot slot in temp)
        {
            if (slot.Id >= 0)
            {
                //添加滑块到列表中
                slotList.Add(slot);
                slotDic.Add(slot.Id, slot);
                slot.gameObject.SetActive(slot.Id < FIELD_SLOT_AT);
                if (slot.Id == FIELD_UPGRAD_BUILD_SLOT)
                {
                	slot.gameObject.SetActive(false);
                }
            }
        }
        
        // Area 1 maps to slot 100, area 2 to 105, and so on up to area 6 at 125.
        int index = 0;
        for (int i = 1; i <= 6; i++)
        {
        	fieldSlot.Add(i, FIELD_SLOT_AT + index);
        	index += FIELD_CHUNK;
        }
    }
    
    //解锁神迹
    public void UnlockMiracle()
    {
    	// Slot 15 is the one Awake hid, and only this call shows it.
    	foreach (Slot slot in slotList)
    	{
    		if (slot.Id == FIELD_UPGRAD_BUILD_SLOT)
    		{
    			slot.gameObject.SetActive(true);
    		}
    	}
    }
    
    //解锁领地
    //unlockSlots  key:投食地Id value:1开启 0未开启
    public  void ExtandSlot(Dictionary<string, int> unlockSlots)
    {
    	foreach (KeyValuePair<string, int> slot in unlockSlots)
    	{
    		// Keys are area numbers written as strings. An area outside 1 to 6 is not in
    		// fieldSlot, and the lookup throws.
    		int area = Convert.ToInt32(slot.Key);
    		
    		//开启投食地对应的建筑槽位
    		int slotId = fieldSlot[area];
    		// For example, area "3" covers slots 110 to 114. A value other than 1 hides them
    		// again.
    		for (int i = slotId; i < slotId + FIELD_CHUNK; i++) 
    		{
    			slotDic[i].gameObject.SetActive(slot.Value == 1);
    			//投食地解锁后激活对应的投食地区域
    			if (slot.Value == 1)
    			{
    				// This is called once per slot of the area, so five times for each unlocked
    				// area.
    				city.OpenSlotArea(area);
    			}
    		}
    	}
    }

    private void Start()
    {
        // OnEnable also subscribes, so the handler is removed first to keep a single subscription
        // and a single tap reaches OnClickSlot once.
        EasyTouch.On_TouchUp -= new EasyTouch.TouchUpHandler(OnClickSlot);
        EasyTouch.On_TouchUp += new EasyTouch.TouchUpHandler(OnClickSlot);
    }

    private void OnClickSlot(Gesture gesture)
    {
        // Taps are ignored while the layer is inactive in the hierarchy, even if it is still
        // subscribed.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        
        // The first registered UI camera decides whether mouse or touch input is accepted right
        // now.
        UICamera uiCamera = UICamera.list[0];
		
        //choose the pick object
        if (gesture.pickedObject != null)
        {
            if (!uiCamera.useMouse && !uiCamera.useTouch) return;

            // The picked object is expected to carry a BoxCollider, and a disabled collider makes
            // the tap be ignored.
            if (gesture.pickedObject.GetComponent<BoxCollider>().enabled == true)
            {
            	//if drag direction over 24
            	if (Vector2.Distance(gesture.position, gesture.startPosition) > 24)
            	{
            		return;
            	}
            	
                GameObject obj = gesture.pickedObject;
                
                //点击建筑工地时进入选择建造那个建筑
                Slot slot = obj.GetComponentInParent<Slot>();
                // The checks run in order and the first match wins. Slots 18 and 19 fail this test
                // and fall through to the building handlers below.
                if (slot != null && slot.Id != 18 && slot.Id != 19 && slot.Id >= 0)
                {
                	//hit feedback
                	if (slot.Id == 1) {
                		// Tapping slot 1 highlights the Walls object found two levels above the
                		// tapped object, not the tapped object itself.
                		slot.AddHitEffect(
                			obj.transform.parent.parent.Find("Walls").gameObject);
                	} else {
                		slot.AddHitEffect(obj);
                	}
                }
                else if (obj.GetComponentInParent<WindmillBuilding>() != null)
                {
                    obj.GetComponentInParent<WindmillBuilding>().onClick();
                }
                else if (obj.GetComponentInParent<MerchantBuilding>() != null)
                {
                    obj.GetComponentInParent<MerchantBuilding>().onClick();
                }
                else if (obj.GetComponentInParent<WheelGameBuilding>() != null)
                {
                    obj.GetComponentInParent<WheelGameBuilding>().onClick();
                }
                else if (obj.GetComponentInParent<CityBlockArea>() != null)
                {
                    obj.GetComponentInParent<CityBlockArea>().OnClick();
                }
                else if (obj.GetComponentInParent<ActivityBuilding>() != null)
                {
                    obj.GetComponentInParent<ActivityBuilding>().OnClick();
                }
                else if (obj.GetComponentInParent<BuildingGoddess>() != null)
                {
                	obj.GetComponentInParent<BuildingGoddess>().OnClick();
                }
				
				else if (obj.GetComponentInParent<BigShip>() != null)
                {
                	obj.GetComponentInParent<BigShip>().onClick();
                }
                else if (obj.GetComponent<HoleSlot>() != null)
                {
                	//hit feedback
                	obj.GetComponent<HoleSlot>().AddHightLight(obj);
                }
                else if (obj.GetComponentInParent<DragonBuilding>() != null)
                {
                    obj.GetComponentInParent<DragonBuilding>().onClick();
                }
                else if (obj.GetComponentInParent<DragonChest>() != null)
                {
                    obj.GetComponentInParent<DragonChest>().onClick();
                }
            }
        }
    }
    
    public void AutoClickSlot(Slot slot, bool isCenter)
    {
    	// Skips slots 18 and 19 and empty slots. It highlights the building's render object rather
    	// than a tapped collider.
    	if (slot != null && slot.Id != 18 && slot.Id != 19 && slot.Building != null)
    	{
    		slot.AddHitEffect(slot.Building.renderSlot, isCenter);
    	}
    }

    public Slot AddBuilding(int slotId, BaseBuilding building)
    {
        // This is a linear search of slotList. It returns null and adds nothing when no slot has
        // that Id.
        Slot slot = slotList.Find(s => s.Id == slotId);
        if (slot != null)
        {
	        slot.Visible = true;
	        slot.RemoveBuilding();
	        slot.AddBuilding(building);
        }
        
        return slot;
    }

    public BaseBuilding FindBuilding(int slotId)
    {
        Slot slot = slotList.Find(s => s.Id == slotId);
        BaseBuilding result = null;
        if (slot != null)
        {
            result = slot.Building;
        }

        return result;
    }

    void OnEnable()
    {
        EasyTouch.On_TouchUp += new EasyTouch.TouchUpHandler(OnClickSlot);
    }

    void OnDisable()
    {
        // Removing a handler that was never added does nothing, so the removal in OnDestroy after
        // OnDisable is harmless.
        EasyTouch.On_TouchUp -= new EasyTouch.TouchUpHandler(OnClickSlot);
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchUp -= new EasyTouch.TouchUpHandler(OnClickSlot);
    }
    
    //清理建筑
    public void ClearBuilding()
    {
        // Covers every indexed slot, whether active or not.
        foreach(Slot slot in slotList)
        {
            slot.RemoveBuilding();
        }
    }
}
