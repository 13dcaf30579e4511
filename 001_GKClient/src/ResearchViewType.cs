/// <summary>
/// Research trees, one view each; the value is the research type the view lists, as ResearchProxy
/// numbers them (RESEARCHTYPE_MILITARY 2, _CITYDEV 3, _FOG 6, _CRAFT 7).
/// </summary>
public enum ResearchViewType
{
    MILITARY = ResearchProxy.RESEARCHTYPE_MILITARY,
    CITY_DEVELOPMENT = ResearchProxy.RESEARCHTYPE_CITYDEV,
    FOG = ResearchProxy.RESEARCHTYPE_FOG,
    CRAFT = ResearchProxy.RESEARCHTYPE_CRAFT,
}
