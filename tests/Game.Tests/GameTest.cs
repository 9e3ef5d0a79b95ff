using System;
using System.IO;
using Firebase.Auth;
using GooglePlayGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test gets its own save folder and database file, and an engine with no objects left from
    /// another test.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string Dir;
        protected readonly string DbFile;

        protected GameTest()
        {
            Dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            DbFile = Path.Combine(Dir, "db.json");
            Environment.SetEnvironmentVariable("GAME_PERSISTENT_DIR", Dir);
            Environment.SetEnvironmentVariable("GAME_FIREBASE_DB", DbFile);
            Environment.SetEnvironmentVariable("GAME_USER_ID", "user-1");
            Environment.SetEnvironmentVariable("GAME_USER_NAME", "Tester");
            EngineLoop.Reset();
            PhotonNetwork.Disconnect();
        }

        public virtual void Dispose()
        {
            FirebaseAuth.RefuseSignInForTests = false;
            PlayGamesPlatform.FailAuthenticationForTests = false;
            Firebase.Database.FirebaseDatabase.FailReadsForTests = false;
            EngineLoop.Reset();
            PhotonNetwork.Disconnect();
        }

        /// <summary>
        /// Starts the game as the start program does (sign-in, cloud profile) and runs frames until
        /// it has loaded its main scene.
        /// </summary>
        protected static void StartGame()
        {
            global::Start.LoadingScene.Build();
            if (!RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Main"))
                throw new InvalidOperationException("The game did not reach its main scene.");
        }

        /// <summary>A component on an inactive object whose serialized fields are filled before it wakes.</summary>
        protected static T Build<T>(string name, params object[] fieldsAndValues) where T : Component
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            T c = go.AddComponent<T>();
            for (int i = 0; i < fieldsAndValues.Length; i += 2)
                SceneParts.Set(c, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
            go.SetActive(true);
            return c;
        }

        protected static void Frames(int count, float delta = 1f / 60f)
        {
            for (int i = 0; i < count; i++)
                EngineLoop.Frame(delta);
        }

        /// <summary>Runs frames until the condition holds; false when it never did.</summary>
        protected static bool RunUntil(Func<bool> done, int maxFrames = 2000, float delta = 1f / 60f)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                EngineLoop.Frame(delta);
            }
            return done();
        }
    }
}
