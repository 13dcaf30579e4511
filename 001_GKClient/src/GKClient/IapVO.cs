/*
 * Wraps one purchasable offer: the constructor stores its config together with extra gold, bought
 * count, refresh time and an optional list of alternative configs for its group. The IapGDS
 * property chooses the active config, and IapId and RewardChoose read through it. Name,
 * description, gold, purchase limit, group id and gifts always read the config passed to the
 * constructor.
 */
using System.Collections.Generic;
using SELSAVIO;
using SELSAVIO.I18N;

namespace GKClient
{
    public class IapVO : GKClientVO
    {
        public IapVO() { }
        public IapVO(int id, int extra_gold = 0, int bought_count = 0, IapGDS iapGDS = null, int refreshTime = -1, List<IapGDS> _groups = null)
        {
            Id = id;
            _extra_gold = extra_gold;
            // Stays -1 when no refresh time is passed, and NextRefreshTime returns it unchanged.
            _nextRefreshTime = refreshTime;
            _boughtCount = bought_count;
            _iapGds = iapGDS;
            this._groups = _groups;
        }
        #region 属性
        IapGDS _iapGds;
        private int _nextRefreshTime = -1;
        public int NextRefreshTime
        {
            get { return _nextRefreshTime; }
        }
        public int IapId
        {
            get { return IapGDS.iap_id; }
        }
        private int _extra_gold;
        private int _boughtCount;

        public string Name
        {
            get { return I18n.T(_iapGds.iap_name); }
        }
        public string Desc
        {
            // The translation key is the offer's name key with ".desc" appended.
            get{ return I18n.T(_iapGds.iap_name + ".desc"); }

        }
        public IapGDS IapGDS
        {
            get
            {              
                // The group list is used only when the base config has a positive group id. An
                // empty list falls back to the base config. An index past the end is written back
                // as 0, so with 3 entries and GroupIndex 3 the first entry is returned and
                // GroupIndex becomes 0.
                if (GroupID > 0 && Groups!= null)
                {
                    int count = Groups.Count;
                    if (count == 0)
                        return this._iapGds;
                    if (GroupIndex >= count)
                        GroupIndex = 0;
                    return Groups[GroupIndex];
                }
                else
                    return this._iapGds;               
            }
        }
        public int Gold
        {
            get
            {

                // Base gold plus bonus, for example 100 + 20 = 120.
                return _iapGds.iap_gold + _extra_gold;
            }
        }
        public int ExtraGold
        {
            get
            {
                return _extra_gold;
            }
        }
        public int LimitLeft
        {
            get
            {
                // Remaining purchases: a limit of 5 with 2 bought leaves 3, and the result goes
                // negative if the bought count exceeds the limit.
                return _iapGds.iap_limit - _boughtCount;
            }
        }
        public int BoughtCount
        {
            get
            {
                return _boughtCount;
            }
        }
        public int GroupID
        {
            get { return _iapGds.group_id; }
        }
        private List<IapGDS> _groups;
        public List<IapGDS> Groups
        {
            get { return _groups; }
        }
        private int _groupIndex;
        public int GroupIndex
        {
            set { _groupIndex = value; }
            get { return _groupIndex; }
        }
        private int _id;
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        public bool isShowComplete;
        private int[][] _gifts;
        public int[][] gifts
        {
            get
            {
                // Parsed once, then cached for the life of this object.
                if (_gifts == null)
                {
                    this._iapGds.ParseGift(out this._gifts);
                }
                return this._gifts;
            }
        }
        public int[][] RewardChoose()
        {
            int[][] rewards = null;
            // Parsed again on every call, from the currently selected group config.
            IapGDS.ParseRewardChoose(out rewards);
            return rewards;
        }
        #endregion
    }
}
