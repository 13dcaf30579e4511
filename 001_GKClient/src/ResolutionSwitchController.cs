/*
 * Holds inspector settings: SD and HD atlas folders, a reference atlas and font with their SD and
 * HD names, and a disableInEditor flag. Awake is empty, so nothing here acts on them.
 */
using UnityEngine;

public class ResolutionSwitchController : MonoBehaviour 
{
	
	// atlas paths
	public const string SD_PATH = "SD/Atlas@1x/";
	public const string HD_PATH = "HD/Atlas/";
	
	public UIAtlas ReferenceAtlas;
	public string SDAtlasName;
	public string HDAtlasName;

	public UIFont ReferenceFont;
	public string SDFontName;
	public string HDFontName;
	
	private UIAtlas ReplacementAtlas;
    private UIFont ReplacementFont;
    public bool disableInEditor = true;
   
	void Awake () 
	{
	}
	
}
