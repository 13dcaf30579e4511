/// <summary>
/// Alliance research types: RESOURCE is the production research that raises resource income.
/// </summary>
public enum AllianceResearchConstants
{
    RESOURCE = 1,
}
