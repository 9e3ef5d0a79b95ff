// Stand-in for the Unity engine's social API (UnityEngine.Social, UnityEngine.SocialPlatforms), behind which the Play Games stand-in signs in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        /// <summary>The activated platform's user, set by PlayGamesPlatform.Activate (the game activates before signing in).</summary>
        public static ILocalUser localUser { get; internal set; }
    }
}
