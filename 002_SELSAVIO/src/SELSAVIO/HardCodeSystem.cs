/*
 * Loads the Resources text asset Json/i18n once, on the first access to instance, and parses it
 * into a map from language to key-to-text. GetTranslation looks up a key for a language, which
 * defaults to I18n.lang, and returns "@@" plus the key when either lookup misses.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SELSAVIO
{
	namespace I18N
	{
		public class HardCodeSystem
		{
			private static HardCodeSystem _instance = null;
			
			public readonly Dictionary<string, Dictionary<string, string>> stringDic;

		
			private HardCodeSystem()
			{
				TextAsset file = Resources.Load<TextAsset>("Json/i18n");
				stringDic = JsonUtil.ToObject<Dictionary<string, Dictionary<string, string>>>(file.text);
			}

			public static HardCodeSystem instance
			{
				get
				{
					if (_instance == null)
						_instance = new HardCodeSystem();
					return _instance;
				}
			}

			

			public string GetTranslation(string lang, string Key)
			{
					if (stringDic.ContainsKey(lang))
					{
							Dictionary<string, string> Map = stringDic[lang];
							
							if (Map.ContainsKey(Key))
							{
									return Map[Key];
							}
					}
					
					return "@@"+Key;
			}
			
			public string GetTranslation(string Key)
			{
				return GetTranslation(I18n.lang , Key);
			}
		}
	}// namespace I18N

}
