/*
 * Offers three NGUI fonts through lazily loading static properties. Reading any property whose
 * field is null calls Setup. Setup loads the FontManager prefab from Resources, gives the dynamic
 * font its source font and size 24, sets shaders on the three fonts' materials, and fills all
 * three fields at once.
 */
using UnityEngine;

public class GKFontManager : MonoBehaviour
{
	public static bool	mAutoChangeFont = true;
	public Font iosFont;
	
	public UIFont insStaticFont;
	public UIFont insDynamicFont;
	public UIFont insArabicFont;

	private static UIFont _staticFont;
	public static UIFont staticFont{
		get
		{
			if(_staticFont == null) 
			{
				Setup();
			}
			return _staticFont;
		}
	}

	private static UIFont _dynamicFont;
	public static UIFont dynamicFont{
		get
		{
			if(_dynamicFont == null) 
			{
				Setup();
			}
			return _dynamicFont;
		}
	}

 	private static UIFont _arabicFont;
	
	public static UIFont arabicFont{
		get{
			if(_arabicFont == null) 
			{
				Setup();
			}
			return _arabicFont;
		}
	}

    private static void Setup(){

        GameObject prefab = Resources.Load("Atlas/Fonts/FontManager") as GameObject;
        GKFontManager manager =prefab.GetComponent<GKFontManager>();
        
        manager.insDynamicFont.dynamicFont = Resources.Load("Atlas/Fonts/DroidSansFallback", typeof(Font)) as Font;
        manager.insDynamicFont.defaultSize = 24;

        Shader textShader = Shader.Find("Unlit/Text");
        Shader transparentShader = Shader.Find("Unlit/Transparent Colored");

        // The static and Arabic fonts share the transparent colored shader; only the dynamic font
        // gets the text shader.
        manager.insStaticFont.material.shader = transparentShader;
        manager.insDynamicFont.material.shader = textShader;

        manager.insArabicFont.material.shader = transparentShader;


        _staticFont = manager.insStaticFont;
		_dynamicFont = manager.insDynamicFont;
        _arabicFont = manager.insArabicFont;
    }


}
