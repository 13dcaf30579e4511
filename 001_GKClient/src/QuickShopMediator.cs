/*
 * Mediator for the quick shop that turns a QuickShopVO into view state: missing items, resources,
 * worker time, a gold total and a description. UpdateData runs on creation and again on the
 * "resource_change" and "worker_doing" notifications. Buying with a busy worker first finishes the
 * job through QuickShopProxy. It then passes the VO and the item-plus-resource gold to the VO
 * callback and hides QuickWindow.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using SELSAVIO.MVC;

using GKView;
using SELSAVIO;
using GKClient;
using I18N = SELSAVIO.I18N.I18n;

public class QuickShopMediator : GKContentMediator
{
    public new const string NAME = "QuickShopMediator";

    /// <summary>
    /// Set in OnCreate from the creation data and read by every other method.
    /// </summary>
    private QuickShopVO quickshopVO;

	public QuickShopMediator(object viewComponent) : base(NAME, viewComponent)
	{

	}

    public override void OnRegister()
    {
        base.OnRegister();
        // Subscribed here and removed in OnRemove, so the view's event stops calling this mediator
        // once it is removed.
        QuickShop.BuyHandler += BuyHandler;
    }

    public override void OnRemove()
    {
        QuickShop.BuyHandler -= BuyHandler;
        base.OnRemove();
    }

    protected override void OnCreate(object data)
    {
        base.OnCreate(data);

        quickshopVO = data as QuickShopVO;

        UpdateData();
    }

    private void UpdateData()
    {
        QuickShop.UpdateTime(quickshopVO.busyWorker);
        QuickShop.UpdateItem(quickshopVO.GetItemPath, quickshopVO.DiffItemCount, quickshopVO.GetItemPath2, quickshopVO.DiffItemCount2);
        QuickShop.UpdateResources(quickshopVO.DiffFood, quickshopVO.DiffWood, quickshopVO.DiffStore, quickshopVO.DiffOre);

        // Gold starts as item price plus resource conversion; worker time is added below.
        float gold = CostItemGold() + CostResGold();

        if (quickshopVO.busyWorker != null && quickshopVO.busyWorker.Lefttime > 0)
        {
            if (quickshopVO.busyWorker.type == WorkerType.BUILDING)//building
            {
                // For building work, time is charged only when Lefttime exceeds the free building
                // time, and then the whole Lefttime is converted, not just the part above it.
                // Example: Lefttime 300 and free time 180 give time 120 > 0, and the charge is for
                // 300.
                int time = (quickshopVO.busyWorker.Lefttime - ItemProxy.Instance.getBuildingFreeTime());

                if (time > 0)
                {
                    gold += Utils.getDiscountGold(Utils.res2Gold("Time", quickshopVO.busyWorker.Lefttime));
                }
            }
            else
            {
                // Other worker types are charged for their full Lefttime.
                gold += Utils.getDiscountGold(Utils.res2Gold("Time", quickshopVO.busyWorker.Lefttime));
            }
        }

        QuickShop.UpdateGold(gold.floorToInt());

		// True when nothing is missing, that is, when every item and resource difference is zero
		// or below.
		bool noCost = (quickshopVO.DiffItemCount <= 0 && quickshopVO.DiffItemCount2 <= 0 && quickshopVO.DiffFood <= 0 && quickshopVO.DiffWood <= 0 && quickshopVO.DiffStore <= 0 && quickshopVO.DiffOre <= 0);

        if (quickshopVO.busyWorker != null && quickshopVO.busyWorker.Lefttime > 0)
        {
            BuildingWorker bw = quickshopVO.busyWorker.buildingWorker;
            ResearchWorker rw = quickshopVO.busyWorker.researchWorker;

            // Arguments for the description text; which keys are filled depends on the worker
            // kind, and an equipment worker supplies only "name".
            Dictionary<string, object> jobArgs = new Dictionary<string, object>();


            if (bw != null)
            {
				jobArgs["type"] = I18N.T("quickshop.type.building"); 
				jobArgs["building"] = I18N.T("building." + GDSManager.Instance.FindBuildingType(bw.b_type) + ".name");
				jobArgs["level"] = bw.to_level;
            }
            else if (rw != null)
            {
				jobArgs["type"] = I18N.T("quickshop.type.research"); 
                jobArgs["building"] = ResearchProxy.Instance.getResearchName(rw.t_id.ToString());
                jobArgs["level"] = rw.to_level;
            }
            else if (quickshopVO.busyWorker.equipWorker != null)
            {
                jobArgs["name"] = EquipProxy.Instance.getEquipName(quickshopVO.busyWorker.equipWorker.equip_type);
            }

			// With missing items or resources, the description combines job and shortage;
			// otherwise it names only the busy job, with a separate key for equipment workers.
			if (!noCost)
			{
				QuickShop.lblDesc.text = I18N.T("quickshop.job.and.rss", jobArgs);
			}
			else 
			{
				if (quickshopVO.busyWorker.type == WorkerType.EQUIPMENT)
					QuickShop.lblDesc.text = I18N.T("quickshop.job.equipment_busy", jobArgs);
				else
                	QuickShop.lblDesc.text = I18N.T("quickshop.job.busy", jobArgs);
			}
		}
		else 
		{
			// With no busy worker and nothing missing, lblDesc is left as it was.
			if (!noCost)
			{
				QuickShop.lblDesc.text = I18N.T("quickshop.rss.missing");
			}
		}
    }

	/// <summary>
	/// Sum of store price times missing count for each of the two items.
	/// </summary>
	private int CostItemGold()
	{
        return (StoreProxy.Instance.getStorePrice(quickshopVO.itemId) * quickshopVO.DiffItemCount + 
                StoreProxy.Instance.getStorePrice(quickshopVO.itemId2) * quickshopVO.DiffItemCount2);
	}

	/// <summary>
	/// Converts each missing resource amount to gold and sums the four.
	/// </summary>
	private float CostResGold()
	{
		float FoodPrice = Utils.res2Gold("Food", quickshopVO.DiffFood);
		float WoodPrice = Utils.res2Gold("Wood", quickshopVO.DiffWood);
		float StonePrice = Utils.res2Gold("Stone", quickshopVO.DiffStore);
        float OrePrice = Utils.res2Gold("Ore", quickshopVO.DiffOre);

        return FoodPrice + WoodPrice + StonePrice + OrePrice;
	}

	public override IDictionary<string, Action<INotification>> ListNotificationInterests()
	{
		IDictionary<string, Action<INotification>> dic = base.ListNotificationInterests();

		dic.Add("resource_change", ResourceChange);
        dic.Add("worker_doing", UpdateWorker);

		return dic;
	}

    private void UpdateWorker(INotification obj)
    {
        UpdateData();
    }

	private void ResourceChange(INotification obj)
	{
        UpdateData();
	}

    private void BuyHandler()
    {
        Worker worker = quickshopVO.busyWorker;

        if (worker != null)
        {
            // Success continues to DoWorker; the other callback only hides the window, so the VO
            // callback does not run on that path.
            QuickShopProxy.Instance.OnInstantJob(worker, () =>
            {
                DoWorker();
            }, () => 
            {
                QuickWindow.instance.Hide();
            });
        }
        else
        {
            DoWorker();
        }
    }

    private void DoWorker()
    {
        if (quickshopVO.callback != null)
        {
            // The gold passed here covers items and resources only; the worker-time charge added
            // in UpdateData is not included.
            quickshopVO.callback(quickshopVO, (CostItemGold() + CostResGold()).floorToInt());
        }

        QuickWindow.instance.Hide();
    }

    public QuickShop QuickShop
	{
		get
		{
			return ViewComponent as QuickShop;
		}
	}
}
