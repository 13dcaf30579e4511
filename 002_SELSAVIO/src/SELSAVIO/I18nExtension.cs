using System.Collections.Generic;

namespace SELSAVIO
{
	namespace I18N
	{
		/// <summary>
		/// The short form the views call: "key".T(pair) is I18n.T("key", pair).
		/// </summary>
		public static class I18nExtension
		{
			public static string T(this string key, Dictionary<string, object> pair = null)
			{
				return I18n.T(key, pair);
			}
		}
	}
}
