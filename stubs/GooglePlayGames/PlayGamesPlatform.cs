// Stand-in for the Google Play Games plug-in (GooglePlayGames), not the plug-in: activating it
// changes nothing, so the engine's Social local user (not signed in) answers the game.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        public void SignOut()
        {
        }
    }
}
