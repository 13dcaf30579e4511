public class AllianceStoreGDS
{
}
