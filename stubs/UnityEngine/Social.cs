// Stand-in for the Unity engine (not available here): Social, the platform's game service. No
// platform signs the local user in here, so the user stays unauthenticated.
namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
    }

    internal class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }
    }
}
