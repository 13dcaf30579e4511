/*
 * Three plain data holders for reports; ReportTroop also looks up the troop record for its type
 * through TroopProxy to give a level and an icon path.
 */
namespace GKClient
{
    public class ReportTroop
    {
        public int type;
        public int before;
        public int after;
        public int wounded;
        public int killed;
        public int survied;

        public ReportTroop()
        {
        }

        /// <summary>
        /// Each read repeats the lookup by type; nothing is cached here.
        /// </summary>
        public int troopLevel
        {
            get { return TroopProxy.Instance.GetTroopVOById(type).Level; }
        }

        public string troopico
        {
            get { return TroopProxy.Instance.GetTroopVOById(type).getTroopIcoPath(); }
        }
    }

    public class ReportBonus
    {
        public string BonusName;
        public bool displayArrow;
        public float bonusValue;
        public bool isValue;

        public ReportBonus()
        {
        }
    }

    public class ReportResourceVO
    {
        public int lost;
        public string title;

        public ReportResourceVO(string title, int lost)
        {
            this.title = title;
            this.lost = lost;
        }
    }
}
