/*
 * Stores at most one gift record in a proxy looked up by name through the facade; SeedGift
 * replaces or clears it from server data, and CanShowGift checks it against server time and
 * status.
 */
using SELSAVIO;
using SELSAVIO.MVC;
using GKClient;

public class EvaGiftProxy : Proxy
{
    public const string NAME = "EvaGiftProxy";

    public EvaGiftVO giftVO;

    public EvaGiftProxy()
        : base(NAME, null)
    {

    }

    public override void OnRegister()
    {
    }

    public override void OnRemove()
    {
    }

    public static EvaGiftProxy Instance
    {
        get
        {
            return Facade.Instance.RetrieveProxy(EvaGiftProxy.NAME) as EvaGiftProxy;
        }
    }


    public void SeedGift(GKServer.EvaGiftServerVO vo)
    {
        if (vo == null)
        {
            // A null server record clears the stored gift, so CanShowGift then returns false.
            giftVO = null;
        }
        else
        {
            giftVO = new EvaGiftVO();
            giftVO.player_id = vo.player_id;
            giftVO.show_time = vo.show_time;
            giftVO.end_time = vo.end_time;
            giftVO.status = vo.status;
            giftVO.items = vo.content;
        }
    }

    public bool CanShowGift
    {
        get
        {
            // With end_time 1000 and server time 990, leftTime is 10, so a status 1 gift shows; at
            // server time 1000 or status 2 it does not.
            return giftVO != null && giftVO.leftTime > 0 && giftVO.status == 1;
        }
    }
}
