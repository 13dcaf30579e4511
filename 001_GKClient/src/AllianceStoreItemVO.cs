using System.Collections.Generic;

public class AllianceStoreItemVO : GKServerVO
{
}
