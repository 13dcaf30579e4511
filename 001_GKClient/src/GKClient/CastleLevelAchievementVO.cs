/*
 * Describes one castle-level achievement. It finds its LevelAchievementGDS row by id, parses
 * rewards lazily, and derives status and levels from the castle building unless Status, Val or
 * Cval were set. Changing the row clears the parsed rewards so they are parsed again from the new
 * row.
 */
namespace GKClient
{
	public class CastleLevelAchievementVO : GKClientVO 
	{
		private LevelAchievementGDS _levelAchievementGDS;
        private int[][] _rewards;
        private int _status = -1;
        #region Initialize
        public CastleLevelAchievementVO(int id)
        {
            setGDS(id);
            this.Id = id;
        }

        public CastleLevelAchievementVO(int id,LevelAchievementGDS gds)
        {
            setGDS(id, gds);
            this.Id = id;
        }

        /// <summary>
        /// Looks up a new row only when the id differs or no row is loaded, then stores the id.
        /// </summary>
        public void Seed(int id)
        {
            setGDS(id);
            this.Id = id;
        }


        private void setGDS(int id)
        {
            // Reseeding with the current id skips the lookup once its GDS row is loaded.
            if (this.Id == id && _levelAchievementGDS != null)
                return;

            _levelAchievementGDS = GDSManager.Instance.levelAchievementGDS.Find(l => l.ID == id);
            clearArray();
            return;
        }


        /// <summary>
        /// The skip check compares the row by reference, so an equal but distinct row object still
        /// replaces the current one and clears rewards.
        /// </summary>
        private void setGDS(int id, LevelAchievementGDS gds)
        {
            if (this.Id == id && _levelAchievementGDS == gds)
                return;
            _levelAchievementGDS = gds;
            clearArray();
        }

        private void clearArray()
        {
            _rewards = null;
        }
        #endregion






        #region Info
        public int Id
        {
            set;
            get;
        }

        /// <summary>
        /// -1 means not set. Status is then computed on every read: 0 while the castle is below
        /// Level and 1 once it reaches it. For example, castle 5 and Level 6 give 0.
        /// </summary>
        public int Status
        {
            get
            {
                if (_status == -1)
                {
                    int castleLevel = CityProxy.Instance.City.getCastleBuilding().level;
                    if (castleLevel < this.Level)
                        return 0;
                    else
                        return 1;
                }
                else
                {
                    return _status;
                }
            }
            set 
            {
                _status = value;
            }
        }

        /// <summary>
        /// A Val of 0 falls back to the row's COUNT. Any other value overrides it.
        /// </summary>
        public int Level
        {
            get 
            {
                if (Val == 0)
                    return _levelAchievementGDS.COUNT;
                else
                    return Val;
            }
        }

        /// <summary>
        /// A Cval of 0 falls back to the castle building's current level.
        /// </summary>
        public int CastleLevel
        {
            get
            {
                if (Cval == 0)
                    return CityProxy.Instance.City.getCastleBuilding().level;
                else
                    return Cval;
            }
        }

        public int Type
        {
            set;
            get;
        }

        public int Target
        {
            set;
            get;
        }

        public int Val
        {
            set;
            get;
        }

        public int Cval
        {
            set;
            get;
        }

        /// <summary>
        /// Parsed from the row on first read and cached until the row changes.
        /// </summary>
        public int[][] Rewards
        {
            get
            {
                if (_rewards == null)
                    _levelAchievementGDS.ParseReward(out _rewards                    );
                return _rewards;
            }
        }

        public LevelAchievementGDS LevelAchievementGDS
        {
            get
            {
                return _levelAchievementGDS;
            }
        }
        #endregion
    }
}
