/// <summary>
/// Which store a grid item list belongs to; set on the list in the editor.
/// </summary>
public enum StoreConstants
{
}
