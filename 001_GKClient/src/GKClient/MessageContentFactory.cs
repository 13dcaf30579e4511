/*
 * Maps a numeric message type to the content object that parses and presents it. Create switches
 * only on types 0 through 26, and several types share a class: 0 and 18 give NewsContent, 7 and 26
 * give ReportContent, 16 and 17 give MapTowerContent, and 6 and 12 give PrivateContent. A type
 * outside that range returns null, and so does one inside it without a case, such as 9, 10, 11, 13
 * or 19. Callers must check the result before assigning fields or content.
 */
namespace GKClient
{
    public class MessageContentFactory
    {
        public MessageContentFactory()
        {
        }

        /// <summary>
        /// The returned object has default fields; parsing happens only when its content property
        /// is assigned later.
        /// </summary>
        static public MessageContentVO Create(long type)
        {
            MessageContentVO message = null;
            // Because of this range check, only values from 0 to 26 reach the int cast, so the
            // cast cannot wrap.
            if (type >= 0 && type <= 26)
            {
                switch ((int)type)
                {
                    case 0:
                    case 18:
                        message = new NewsContent();
                        break;
                    case 3:
                        message = new BeScoutContent();
                        break;
                    case 1:
                        message = new GatheringContent();
                        break;
                    case 2:
                        message = new MonsterContent();
                        break;
                    case 5:
                        message = new ResideContent();
                        break;
                    case 4:
                        message = new ScoutContent();
                        break;
                    case 6:
                        message = new PrivateContent();
                        break;
                    case 7:
                    case 26:
                        message = new ReportContent();
                        break;
                    case 8:
                        message = new AllianceContent();
                        break;
                    case 12:
                        message = new PrivateContent();
                        break;
                    case 14:
                        message = new TransportContent();
                        break;
                    case 24:
                        message = new MerchantStationContent();
                        break;
                    case 15:
                        message = new RallyDismissContent();
                        break;
                    case 16:
                    case 17:
                        message = new MapTowerContent();
                        break;
                    case 20:
                        message = new ReportTroopCapacityContent();
                        break;
                    case 21:
                        message = new ReportHealingContent();
                        break;
                    case 22:
                        message = new ReportAllianceBuildingUnlockContent();
                        break;
                    case 23:
                        message = new ReportAllianceBuildingDestroyContent();
                        break;
                    case 25:
                        message = new ReportAlliancePointContent();
                        break;
                }
            }
            return message;
        }
    }
}
