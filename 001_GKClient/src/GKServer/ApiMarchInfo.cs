using System.Collections.Generic;

namespace GKServer
{
    public class ApiMarchInfo : GKServerVO
    {
    }
}
