/*
 * Turns the seven-day login payload into a view model, records its can_cliam flag on the proxy and
 * notifies listeners of both.
 */
using System.Collections.Generic;
using SELSAVIO.MVC;
using GKClient;
using SELSAVIO.Net;
using GKServer;
using GKView;

public class SevenDaysLoginProxy : SELSAVIO.MVC.Proxy
{
    public const string NAME = "SevenDaysLoginProxy";

    public bool isSevenDaysLoginClaimed = false;

    public SevenDaysLoginProxy()
        : base(NAME, null)
    {
    }

    public override void OnRegister()
    {

    }

    public override void OnRemove()
    {

    }

    public static SevenDaysLoginProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(NAME) as SevenDaysLoginProxy;
        }
    }

    /// <summary>
    /// Sends two notifications: Parse sends update_bigship_claimed_status first, then the
    /// SevenDaysNotification carries the parsed data.
    /// </summary>
    public void Seed7Days(SevenDaysServerVO vo)
    {
        SendNotification(new SevenDaysNotification(Parse(vo)));
    }

    /// <summary>
    /// Besides building the data, this updates isSevenDaysLoginClaimed and sends a notification.
    /// vo.itemlist must not be null.
    /// </summary>
    public SevenDaysViewVO Parse(SevenDaysServerVO vo)
    {
        SevenDaysViewVO data = new SevenDaysViewVO();
        data.day = vo.day;
        data.can_cliam = vo.can_cliam;
        data.list = new List<SevenDayItemVO>();
        foreach (var item in vo.itemlist)
        {
            data.list.Add(new SevenDayItemVO()
                {
                    item_count = item.count,
                    item_id = item.id,
                    type = item.type
                });
        }
        setSevenDaysLoginClaimed(vo.can_cliam);

        return data;
    }

    public void setSevenDaysLoginClaimed(int can_cliam)
    {
        // Only the value 1 gives true; 0, 2 or any other value gives false.
        isSevenDaysLoginClaimed = can_cliam == 1 ? true : false;
        SendNotification(new DefaultNotication("update_bigship_claimed_status"));
    }
}
