/*
 * Two static flags that are both true: a Windows mobile field, which can be reassigned, and a
 * read-only Arabic-version property.
 */
namespace SELSAVIO.UWP {
    public class UWPUtils {
        public static bool IsWindowsMobile = true;
    }
}
namespace SELSAVIO.APP_VERSION {
    public class AppVersion {
        public AppVersion() {}
        public static bool IS_ARABIC_VERSION
        {
            get 
            {
                return true;
            }
        }
    }
}
