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
        /// <summary>Set by the platform that is activated (PlayGamesPlatform.Activate).</summary>
        internal static ILocalUser activeLocalUser;

        /// <summary>The activated platform's user; before any activation, a user that cannot sign in.</summary>
        public static ILocalUser localUser
        {
            get { return activeLocalUser ?? (activeLocalUser = new NoPlatformUser()); }
        }

        private class NoPlatformUser : ILocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                Debug.Log("Social: no social platform is active; sign-in fails.");
                if (callback != null)
                    callback(false);
            }
        }
    }
}
