// Stand-in for the Unity engine's ILocalUser (not the engine): the player signed in to the platform's
// game service.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);

        string id { get; }

        string userName { get; }

        bool authenticated { get; }

        bool underage { get; }
    }
}
