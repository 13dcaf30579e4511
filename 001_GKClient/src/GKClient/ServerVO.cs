/*
 * Holds one game world's entry for the world list: status codes, king details, connection data and
 * map bounds, all in public fields. The min and max properties work out map bounds by following
 * neighbour server ids through ServerProxy, so a world's edge can come from the server beside it.
 * The display getters turn numeric codes into translated text. Address builds the websocket URL
 * from ip and port.
 */
using UnityEngine;
namespace GKClient
{
    public class ServerVO
    {
        public int world_id;
        public string world_name;//pretty name
        public int open_status;
        public int population;
        public int age;
        public int maintenance_time;

        public string ip;
        public int port;

        public int hasKing;//1 有 0 无
        public string king_alliance_name;
        public string king_alliance_tag;
        public string king_player_name;
        public int king_player_id;
        /// <summary>
        /// A negative king_flag means no flag; KingFlag maps it to 0.
        /// </summary>
        public int king_flag = -1;
        public int king_city_x = -1;
        public int king_city_y = -1;

        public int x_min;
        public int y_min;
        public int x_max;
        public int y_max;

        /// <summary>
        /// Neighbour server ids, one per side. A value of 0 or less means no neighbour on that
        /// side, and the server's own bound is used.
        /// </summary>
        public int left = -1;
        public int right = -1;
        public int top = -1;
        public int bottom = -1;

        public ServerVO()
        {

        }

        public int minX
        {
            get
            {
                return _minX;
            }
        }

        public int maxX
        {
            get
            {
                return _maxX;
            }
        }

        public int minY
        {
            get
            {
                return _minY;
            }
        }

        public int maxY
        {
            get
            {
                return _maxY;
            }
        }

        private int _minX
        {
            get
            {
                // Recurses through ServerProxy. If server 3 has left 2 and server 2 has left -1,
                // server 3's _minX is server 2's x_min. Every neighbour id followed must be found
                // by GetServerById.
                return (left > 0)?  ServerProxy.Instance.GetServerById(left)._minX : x_min;
            }
        }
        private int _maxX
        {
            get
            {
                return (right > 0) ? ServerProxy.Instance.GetServerById(right)._maxX : x_max;
            }
        }
        private int _minY
        {
            get
            {
                return (top > 0) ? ServerProxy.Instance.GetServerById(top)._minY : y_min;
            }
        }
        public int _maxY
        {
            get
            {
                return (bottom > 0) ? ServerProxy.Instance.GetServerById(bottom)._maxY : y_max;
            }
        }

        public string kingdomName
        {
            get
            {
                // With no king, this returns the world name, or the translated common.kingdom text
                // when the name is empty. With a king, it returns the alliance name.
                if (!HasKing) return string.IsNullOrEmpty(world_name) ? SELSAVIO.I18N.I18n.T("common.kingdom") : world_name;
                else return king_alliance_name;
            }
        }

        public bool HasKing
        {
            // Needs both the flag and a non-empty king name. IsInit checks the flag alone.
            get { return hasKing == 1 && !string.IsNullOrEmpty(king_player_name); }
        }

        public bool IsInit
        {
            get { return hasKing == 1; }
        }

        public string FormatAge
        {
            get { return age.ToString(); }
        }

        public FlagConstants KingFlag
        {
            get
            {
                return (FlagConstants)(king_flag >= 0 ? king_flag : 0);
            }
        }

        public string OpenStatus
        {
            get
            {
                // Any open_status other than 0 or 1 keeps this protected text.
                string status = SELSAVIO.I18N.I18n.T("worldlist.protected");
                switch (open_status)
                {
                    case 0:
                        status = SELSAVIO.I18N.I18n.T("worldlist.protected");
                        break;
                    case 1:
                        status = SELSAVIO.I18N.I18n.T("worldlist.public");
                        break;
                }
                return status;
            }
        }

        public string populationStatus
        {
            get
            {
                // A population outside 0 to 2 returns the plain low label with no markup tag. In
                // the Arabic build the tag goes after the text, with "[-]" before it; otherwise
                // the tag comes first.
                string status = SELSAVIO.I18N.I18n.T("worldlist.low");
                switch (population)
                {
                    case 0:
                        status = SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION ? "[-]" + SELSAVIO.I18N.I18n.T("worldlist.low") + "[66ff71]" : "[66ff71]" + SELSAVIO.I18N.I18n.T("worldlist.low");
                        break;
                    case 1:
                        status = SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION ? "[-]" + SELSAVIO.I18N.I18n.T("worldlist.medium") + "[fff843]" : "[fff843]" + SELSAVIO.I18N.I18n.T("worldlist.medium");
                        break;
                    case 2:
                        status = SELSAVIO.APP_VERSION.AppVersion.IS_ARABIC_VERSION ? "[-]" + SELSAVIO.I18N.I18n.T("worldlist.high") + "[ff6815]" : "[ff6815]" + SELSAVIO.I18N.I18n.T("worldlist.high");
                        break;
                }
                return status;
            }
        }
        public string Address
        {
            // The port is turned into a string and passed through NetAPI.WS_PORT. The result is
            // URL_WS, then ip:port, then /websocket.
            get { return NetAPI.URL_WS + ip + ":" + NetAPI.WS_PORT(port+"") + "/websocket"; }
        }

        public bool IsMaintenance
        {
            get { return Utils.isMaintance(maintenance_time); }
        }
    }
}
