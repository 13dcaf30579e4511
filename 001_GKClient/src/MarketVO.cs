/*
 * An empty client value object for the market.
 */
using GKClient;

public class MarketVO : GKClientVO
{   
    public MarketVO()
    {
       
    }
}
