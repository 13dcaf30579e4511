/*
 * Pairs an alliance title slot with the player who holds it and turns the raw ids into display
 * values. A pid of 0 marks an empty slot, which shows avatar 0's icon, avatar 0 and the "not
 * appointed" text.
 */
using SELSAVIO.I18N;
using AllianceTitle = GKClient.ALLIANCE_TITLE;

namespace GKClient
{
	public class AllianceTitleVO
    {
        public int tid;

        public long pid;

        public int avatar;

        public string name;

		public AllianceTitleVO()
		{

		}

        public string playerIco
        {
            get
            {
                return pid == 0 ? PlayerProxy.Instance.getIcoPath(0) : PlayerProxy.Instance.getIcoPath(avatar);
            }
        }
        public int Avatar
        {
            get
            {
                return pid == 0 ? 0 : avatar;
            }
        }

        public string titleName
        {
            get
            {
                // Casts tid to ALLIANCE_TITLE and lowercases its name to build the key
                // "common.alliance.<name>".
                return I18n.T("common.alliance." + ((AllianceTitle)tid).ToString().ToLower());
            }
        }

        public string playerName
        {
            get
            {
                return pid == 0?I18n.T("common.notappoint"): name;
            }
        }
    }
}
