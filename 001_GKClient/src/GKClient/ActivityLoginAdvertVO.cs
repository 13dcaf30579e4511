/*
 * Describes one login banner of two kinds and answers three questions about it through callbacks:
 * its description text, whether to show it, and its image asset name. A TIMECARD banner answers at
 * once with fixed values. A CASTLE_LEVEL_ACHIEVE banner needs the castle achievement list, which
 * is fetched from NetProxy the first time any of the three calls needs it and then cached. The
 * purchase entry is picked from that list's iap_cfg and also cached, so later calls reuse it. When
 * the list or entry is missing, the callback may never run, so callers should not wait on it.
 */
using GKServer;
using SELSAVIO.I18N;
using System.Collections.Generic;
using GKClient;
using System;

namespace GKClient
{
    public class ActivityLoginAdvertVO : GKClientVO
    {
        public enum ADVERT_TYPE {
            TIMECARD,
            CASTLE_LEVEL_ACHIEVE,
        }

        /// <summary>
        /// Chosen at construction and never changed here; every public member branches on it.
        /// </summary>
        public ADVERT_TYPE type;
        /// <summary>
        /// Holds the built description so each kind formats its text only once per instance.
        /// </summary>
        private string desc;
        /// <summary>
        /// Shared by the three castle paths: whichever call fetches it first fills it for the
        /// others.
        /// </summary>
        private CastleAchievementListVO castleAchievementListVO;
        /// <summary>
        /// Found lazily in castleAchievementListVO.iap_cfg; whichever lookup runs first sets it and
        /// the others reuse it.
        /// </summary>
        private IapGDS iapGDS;

        public ActivityLoginAdvertVO(ADVERT_TYPE type)
        {
            this.type = type;
        }

        /// <summary>
        /// Runs the callback at once for TIMECARD and for a cached desc, but may defer it until the
        /// network reply for CASTLE_LEVEL_ACHIEVE.
        /// </summary>
        public void getDesc(Action<string> callback)
        {
            if(type == ADVERT_TYPE.TIMECARD)
            {
                if(string.IsNullOrEmpty(desc))
                {
                    desc = I18n.T("common.membercards.banner.desc");
                }

                if(callback != null)
                {
                    callback(desc);
                }
            }
            else if(type == ADVERT_TYPE.CASTLE_LEVEL_ACHIEVE)
            {
                if(string.IsNullOrEmpty(desc))
                {
                    if (castleAchievementListVO != null)
                    {
                        getCastleAchievementDesc(callback);
                    }
                    else
                    {
                        // Each getDesc call made before the first reply arrives sends its own
                        // request, since the cache is only filled inside the reply.
                        NetProxy.Instance.getCastleAchievementList(delegate (CastleAchievementListVO castleAchievementListVO) {
                            this.castleAchievementListVO = castleAchievementListVO;
                            getCastleAchievementDesc(callback);
                        });
                    }
                }
                else
                {
                    if(callback != null)
                    {
                        callback(desc);
                    }
                }
            }
        }

        public void isShowBanner(Action<bool> callback)
        {
            // A time card banner always qualifies for display; no data is checked.
            if(type == ADVERT_TYPE.TIMECARD)
            {
                if (callback != null)
                {
                    callback(true);
                }
            }
            else if(type == ADVERT_TYPE.CASTLE_LEVEL_ACHIEVE)
            {
                if (castleAchievementListVO != null)
                {
                    isShowCastleAchieveBanner(callback);
                }
                else
                {
                    NetProxy.Instance.getCastleAchievementList(delegate (CastleAchievementListVO castleAchievementListVO)
                    {
                        this.castleAchievementListVO = castleAchievementListVO;
                        isShowCastleAchieveBanner(callback);
                    });
                }
            }
        }

        /// <summary>
        /// Builds the text from the purchase entry: level comes from the third value of the second
        /// audience row, so ParseAudience must yield at least two rows of three values. If no entry
        /// with iap_type 10 exists, desc stays empty and the callback is never called.
        /// </summary>
        private void getCastleAchievementDesc(Action<string> callback)
        {
            if(castleAchievementListVO != null)
            {
                int[][] audience = null;
                if (iapGDS == null && castleAchievementListVO.iap_cfg != null)
                {
                    iapGDS = castleAchievementListVO.iap_cfg.Find(i => i.iap_type == 10); ;
                }

                if (iapGDS != null)
                {
                    iapGDS.ParseAudience(out audience);

                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                    parameters["level"] = audience[1][2];
                    parameters["multiple"] = GameConfigGDS.growth_found_multy;
                    parameters["gold"] = iapGDS.iap_gold;
                    desc = I18n.T(iapGDS.iap_name + ".desc", parameters);

                    if (callback != null)
                    {
                        callback(desc);
                    }
                }
            }
        }

        private void isShowCastleAchieveBanner(Action<bool> callback)
        {
            // Returns without calling back, so a caller waiting on the answer gets nothing rather
            // than false.
            if (castleAchievementListVO == null) return;

            // A player who already bought the growth gift never sees this banner.
            bool isPay = (castleAchievementListVO.have_growth_gift > 0);

            int[][] audience = null;

            if (iapGDS == null && castleAchievementListVO.iap_cfg != null)
            {
                iapGDS = castleAchievementListVO.iap_cfg.Find(i => i.iap_type == 10); ;
            }

            // The audience is parsed only for non-buyers; for buyers it stays null and isAudience
            // stays false.
            if (!isPay && iapGDS != null)
            {
                iapGDS.ParseAudience(out audience);
            }

            bool isAudience = false;
            if (audience != null)
            {
                int level = CityProxy.Instance.City.getCastleBuilding().level;

                // Counts the rows that the current castle level satisfies; the player qualifies
                // only if every row does. Example: rows [1,2,5] and [1,3,10] at level 7 give 7>5
                // and 7<10, so result is 2, equal to Length 2, and the banner shows; at level 12
                // result is 1 and it doesn't. A row of type 2 or any other type never counts, so
                // it always blocks display.
                int result = 0;
                foreach (int[] item in audience)
                {
                    // 判定类型为1代表城堡等级
                    if (item[0] == 1)
                    {
                        // 判定条件 x=0 城堡等级!=t；x=1 城堡等级=t；x=2 城堡等级>t；x=3 城堡等级<t
                        if (item[1] == 0)
                        {
                            //  城堡等级!=t
                            if (level != item[2])
                            {
                                result++;
                            }
                        }
                        else if (item[1] == 1)
                        {
                            // 城堡等级=t
                            if (level == item[2])
                            {
                                result++;
                            }
                        }
                        else if (item[1] == 2)
                        {
                            //  城堡等级>t
                            if (level > item[2])
                            {
                                result++;
                            }
                        }
                        else if (item[1] == 3)
                        {
                            //  城堡等级<t
                            if (level < item[2])
                            {
                                result++;
                            }
                        }
                    }
                    else if (item[0] == 2)
                    {
                    }
                }

                // An empty audience array gives 0 == 0, so it qualifies.
                isAudience = result == audience.Length;
            } 
           
            bool show = !isPay && isAudience && iapGDS != null;

            if (callback != null)
            {
                callback(show);
            }
        }

        /// <summary>
        /// For CASTLE_LEVEL_ACHIEVE the name comes from the purchase entry, possibly after a
        /// network reply; any other type gets no callback.
        /// </summary>
        public void getAssetName(Action<string> callback)
        {
            if (type == ADVERT_TYPE.CASTLE_LEVEL_ACHIEVE)
            {
                if (castleAchievementListVO != null)
                {
                    getCastleAchievementAssetName(callback);
                }
                else
                {
                    NetProxy.Instance.getCastleAchievementList(delegate (CastleAchievementListVO castleAchievementListVO) {
                        this.castleAchievementListVO = castleAchievementListVO;
                        getCastleAchievementAssetName(callback);
                    });
                }
            }
            else if(type == ADVERT_TYPE.TIMECARD)
            {
                if(callback != null)
                {
                    callback("gold_m");
                }
            }
        }

        private void getCastleAchievementAssetName(Action<string> callback)
        {
            if(castleAchievementListVO != null)
            {
                if(iapGDS == null)
                {
                    if (castleAchievementListVO.iap_cfg != null)
                    {
                        // Matches on the IAP_TYPE constant, while the description and visibility
                        // paths match on the literal 10.
                        iapGDS = castleAchievementListVO.iap_cfg.Find(delegate (IapGDS i) { return i.iap_type == (int)IAP_TYPE.CASTLE_LEVEL_ACHIEVE; });
                    }
                }
                
                if(iapGDS != null && callback != null)
                {
                    // Adds the "_m" suffix to the entry's picture name, the same suffix as the
                    // time card's fixed "gold_m".
                    callback(iapGDS.iap_pic_p + "_m");
                }
            }
        }

        /// <summary>
        /// Zero for time cards; the castle banner uses the same game config multiplier that is put
        /// into its description.
        /// </summary>
        public int Mult
        {
            get
            {
                int mult = 0;
                if(type == ADVERT_TYPE.CASTLE_LEVEL_ACHIEVE)
                {
                    mult = GameConfigGDS.growth_found_multy;
                }

                return mult;
            }
        }

        /// <summary>
        /// Gives each banner kind its own key, with "banner" as the fallback for any other type
        /// value.
        /// </summary>
        public string MutexKey
        {
            get
            {
                string key = "banner";

                if(type == ADVERT_TYPE.CASTLE_LEVEL_ACHIEVE)
                {
                    key = "kingdom_dev_banner";
                }
                else if(type == ADVERT_TYPE.TIMECARD)
                {
                    key = "timecard_banner";
                }

                return key;
            }
        }
    }


}
