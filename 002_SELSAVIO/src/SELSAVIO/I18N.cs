/*
 * Static translation lookup with placeholder filling. After Init, keys come only from the supplied
 * dictionary. Before Init, they go to HardCodeSystem for the current lang, and with no lang set
 * every key returns "@@" plus the key.
 */
using System;
using System.Collections.Generic;
using SELSAVIO;

namespace SELSAVIO
{
	namespace I18N
	{


		public class I18n
		{
			private static Dictionary<string, string> dic;

			public static string lang;

			public static string T(string key, Dictionary<string, object> pair = null)
			{
                string transword = string.Empty;
                bool isGetSuccess = false;

                if(dic == null)
                {
                    if(!string.IsNullOrEmpty(lang))
                    {
                        transword = HardCodeSystem.instance.GetTranslation(lang, key);
                        isGetSuccess = true;
                    }

                }
                else
                {
                    if (dic.ContainsKey (key) == true) {
						transword = dic [key];
                        isGetSuccess = true;
                    }
                }

                if (isGetSuccess) {
					if (pair != null) {
						// With pair {count: 3}, "Left #{count}" becomes "Left 3"; a null value
						// leaves its placeholder in place.
						foreach (KeyValuePair<string,object> ret in pair) {
							if (ret.Value != null && transword != null)
								transword = transword.Replace ("#{" + ret.Key + "}", ret.Value.ToString ());
						}
					}

					if (string.IsNullOrEmpty (transword) == false) {
						// Turns the two-character sequence backslash-n into a real newline; a null
						// or empty translation returns string.Empty.
						transword = transword.Replace ("\\n", "\n");
                        return transword;
					} else
						return string.Empty;
				} else
					return "@@" + key; //缺省
			}
			
			public static bool Contain (string key)
			{
				// Requires Init first, since dic is null until then.
				return dic.ContainsKey (key);
			}

			public static void Init(Dictionary<string, string> dic)
			{
				I18n.dic = dic;
			}
		}
	}
}
