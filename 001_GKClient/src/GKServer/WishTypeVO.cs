/*
 * One entry of WishTreeVO.wish_content, made of four int fields.
 */
namespace GKServer
{
    public class WishTypeVO : GKServerVO
    {
        public int t;
        public int f;
        public int g;
        public int i;
    }
}
