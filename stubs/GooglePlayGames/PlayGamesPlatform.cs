// Stand-in for the Google Play Games plugin: the platform that signs the local user in and hands out server auth codes.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        /// <summary>Test switch: while true, Social.localUser.Authenticate reports failure.</summary>
        public static bool FailAuthenticationForTests;

        private static PlayGamesPlatform _instance;
        private readonly PlayGamesLocalUser _localUser;
        private int _codesIssued;

        private PlayGamesPlatform()
        {
            _localUser = new PlayGamesLocalUser();
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new PlayGamesPlatform();
                return _instance;
            }
        }

        internal ILocalUser localUser { get { return _localUser; } }

        /// <summary>
        /// The configuration argument is ignored in this stub, while the plugin builds its client
        /// from it.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            _instance = new PlayGamesPlatform();
        }

        /// <summary>Makes this platform the one behind UnityEngine.Social.</summary>
        public static PlayGamesPlatform Activate()
        {
            Social.localUser = Instance.localUser;
            return Instance;
        }

        /// <summary>The code of the signed-in user; empty before sign-in.</summary>
        public string GetServerAuthCode()
        {
            if (!_localUser.authenticated)
                return string.Empty;
            return NewCode();
        }

        public void GetAnotherServerAuthCode(bool reAuthenticateIfNeeded, Action<string> callback)
        {
            if (!_localUser.authenticated && reAuthenticateIfNeeded)
                _localUser.Authenticate(ok => { });
            string code = !_localUser.authenticated ? string.Empty : NewCode();
            if (callback != null)
                callback(code);
        }

        private string NewCode()
        {
            _codesIssued++;
            string user = Environment.GetEnvironmentVariable("GAME_USER_ID");
            if (string.IsNullOrEmpty(user))
                user = "local-user";
            // Codes here are built locally from the user id and a running count, unlike the
            // plugin, whose codes come from Google's servers.
            return "play-games-code-" + user + "-" + _codesIssued;
        }

        private class PlayGamesLocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = !FailAuthenticationForTests;
                if (callback != null)
                    callback(authenticated);
            }
        }
    }
}
