/// <summary>
/// Alliance store row (GDS_alliance_store). GDSManager serves the table; no caller reads a column
/// of it yet, so the row holds none.
/// </summary>
public class AllianceStoreGDS
{
}
