/// <summary>
/// Research ids that the helper checks: 4101 is the trap research.
/// </summary>
public class ResearchGDSConstants
{
	public const string RESEARCHID_4101 = "4101";
}
