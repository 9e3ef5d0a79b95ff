// Stand-in for Firebase Auth: sign-in succeeds at once with the user named by GAME_USER_ID / GAME_USER_NAME.
using System;

namespace Firebase.Auth
{
    public class Credential
    {
        internal Credential() { }
    }

    public static class PlayGamesAuthProvider
    {
        /// <summary>
        /// Ignores serverAuthCode, unlike Firebase, which builds the credential from it.
        /// </summary>
        public static Credential GetCredential(string serverAuthCode) { return new Credential(); }
    }

    public class FirebaseUser
    {
        internal FirebaseUser(string userId, string displayName) { UserId = userId; DisplayName = displayName; }

        public string UserId { get; private set; }
        public string DisplayName { get; private set; }
    }

    public sealed class FirebaseAuth
    {
        /// <summary>Set by a test only: sign-in tasks then end faulted.</summary>
        public static bool RefuseSignInForTests;

        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();

        FirebaseAuth() { }

        public FirebaseUser CurrentUser { get; private set; }

        public CompletedTask<FirebaseUser> SignInAnonymouslyAsync() { return SignIn(); }

        /// <summary>
        /// Ignores the credential, whereas Firebase checks it with its servers.
        /// </summary>
        public CompletedTask<FirebaseUser> SignInWithCredentialAsync(Credential credential) { return SignIn(); }

        CompletedTask<FirebaseUser> SignIn()
        {
            if (RefuseSignInForTests)
                return CompletedTask<FirebaseUser>.FromException(new InvalidOperationException("Sign-in refused (RefuseSignInForTests)."));
            CurrentUser = new FirebaseUser(Setting("GAME_USER_ID", "local-user"), Setting("GAME_USER_NAME", "Player"));
            return CompletedTask<FirebaseUser>.FromResult(CurrentUser);
        }

        static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
