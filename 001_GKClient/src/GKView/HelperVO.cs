/*
 * Describes one helper slot for display; every text key and the icon path are built from the
 * lowercase name of its HelperConstants type.
 */
namespace GKView
{
	public class HelperVO : GKViewVO
	{
		public int busyCount;
		public int totalCount;
		public int type;
		public bool isLock;

		public HelperVO ()
		{
			
		}
	
		string _name;
		string name {
			get {
				// Cached on first read, so changing type afterwards does not change the name.
				if (string.IsNullOrEmpty (_name)) {
					_name = ((GKClient.HelperConstants)type).ToString ().ToLower ();
				}
				return _name;
			}
		}

		public string desc {
			get {
				string text = SELSAVIO.I18N.I18n.T ("helper.desc." + name);
				// Locked helpers show no count; otherwise two busy of three adds a new line
				// reading 2/3.
				string countText = isLock ? string.Empty : string.Format ("\n{0}/{1}", busyCount, totalCount);
				return text + countText;
            }
		}

		public string detail {
			get {
				return SELSAVIO.I18N.I18n.T ("helper.detail." + name);
			}
		}

		public string icoPath {
			get {
				return string.Format ("Textures/helper/helper_{0}", name);
			}
		}

		public bool isLimit {
			get {
				// A locked helper never counts as at its limit; otherwise 3 busy of 3 does.
				if (isLock)
					return false;
				return busyCount >= totalCount ? true : false;
            }
		}
	}
}
