/// <summary>
/// Plain data row for one resource level, holding its item and rate columns as raw strings.
/// </summary>
public class ResourcesLevelGDS
{
	public	int		ID	;
	public	string		TYPE	;
	public int RESOURCE_TYPE;
	public	int		LEVEL	;
	public	int		AMOUNT	;
	public	int		RESOURCE_VALUE	;
	public	string		ITEMID	;
	public	string		RATE	;
	public	string		ITEMNUMMIN	;
	public	string		ITEMNUMMAX	;
	public int		MONSTER_ID	;

    /// <summary>
    /// Wraps ITEMID in brackets, parses it as jagged rows and returns the first row. For example,
    /// "[3,5]" becomes [[3,5]] and yields [3,5]. It is parsed again on every read.
    /// </summary>
    public int[] itemIds
    {
        get
        {
            return JsonUtil.ToObject<int[][]>("[" + ITEMID + "]")[0];
        }
    }
}
