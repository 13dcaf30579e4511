using System.Collections.Generic;

public class AllianceStoreVO : GKServerVO
{
}
