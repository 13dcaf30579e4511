/// <summary>
/// Groups alliance technologies into three ints: production 1, battle 2, other 3.
/// </summary>
public enum ALLIANCE_TECH_TYPE : int {	
	
	production      =   1,
	battle      	=   2,
	other      	    =   3
	
}
