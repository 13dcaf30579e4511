/*
 * A reply that carries an alliance's details together with the player's resource totals.
 */
namespace GKServer
{
    public class AllianceChangeVO : GKServerVO
    {
        public AllianceInfoVO alliance;
        public ApiResourceVO player_resource;
    }
}
