/*
 * Holds a single avatar id as a settable value object.
 */
namespace GKClient
{
    public class PlayerAvatarVO : GKClientVO
    {
        public PlayerAvatarVO()
        {

        }

        public int avatar { get; set; }


    }
}
