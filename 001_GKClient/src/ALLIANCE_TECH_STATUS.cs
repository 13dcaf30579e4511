/// <summary>
/// Three alliance technology states as ints: normal 1, research 2, researching 3.
/// </summary>
public enum ALLIANCE_TECH_STATUS : int {	
	
	normal      	=   1,
	research      	=   2,
	researching		=	3
}
