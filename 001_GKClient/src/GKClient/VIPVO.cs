/*
 * Holds a player's VIP level together with its VIP service row, plus point, start and end values
 * that callers set.
 */
using SELSAVIO;
using GKServer;

namespace GKClient
{
    public class VIPVO : GKClientVO
    {
        private VIPServiceGDS _vipgds;
        public int point;
        public int VIPStart;
        public int VIPEnd;

        public VIPVO()
        {
            
        }

        public VIPVO(int level)
        {
            Level = level;
        }

        private int _level;
        public int Level
        {
            get
            {
                return _level;
            }
            set
            {
                // The lookup runs only when the level changes. Because _level starts at 0, new
                // VIPVO(0) leaves VIPServiceGDS null. A level with no matching row also leaves it
                // null.
                if (_level != value)
                {
                    _level = value;
                    _vipgds = GDSManager.Instance.vipServiceGDS.Find(v => v.VIP_LV == _level);
                }
            }
        }
        
        public VIPServiceGDS VIPServiceGDS
        {
            get { return _vipgds; } 
        }
    }
}
