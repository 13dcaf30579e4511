// Stand-in for the Unity engine's IAchievement (not the engine): an achievement of the platform's
// game service.
namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; set; }

        bool completed { get; }
    }
}
