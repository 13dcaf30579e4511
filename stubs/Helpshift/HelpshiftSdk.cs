// Stand-in for the Helpshift help-desk SDK, not the SDK: there is no help desk here, so the SDK
// installs and its windows show nothing.
using System.Collections.Generic;

namespace Helpshift
{
    public class HelpshiftSdk
    {
        static readonly HelpshiftSdk s_Instance = new HelpshiftSdk();

        public static HelpshiftSdk getInstance()
        {
            return s_Instance;
        }

        public void install()
        {
        }

        public void registerDelegates()
        {
        }

        public void requestUnreadMessagesCount(bool isAsync)
        {
        }

        public void setSDKLanguage(string locale)
        {
        }

        public void showFAQs(Dictionary<string, object> configMap)
        {
        }

        public void showConversation(Dictionary<string, object> configMap)
        {
        }

        public void showAlertToRateAppWithURL(string url)
        {
        }
    }
}
