/*
 * Wraps a store table row set through Seed. The price and hot-number getters read that row, so
 * Seed must be called before they are used.
 */
using GKServer;

namespace GKClient
{
    public class StoreVO : GKClientVO
    {

        private StoreGDS _storeGds;

        public StoreVO()
        {

        }

        public void Seed(StoreGDS storeGds)
        {
            _storeGds = storeGds;
        }

        public int storePrice { get { return _storeGds.STORE_PRICE; } }

        public int hotNum { get { return _storeGds.HOT_NUM; } }

        public StoreGDS storeGds { get { return _storeGds; } }
    }
}
