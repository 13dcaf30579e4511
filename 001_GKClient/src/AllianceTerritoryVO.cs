using System.Collections.Generic;

public class AllianceTerritoryVO : GKServerVO
{
}
