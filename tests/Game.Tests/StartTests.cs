/*
 * Runs the start-up loading scene through sign-in and the cloud database read, and checks where it
 * ends: on "Main" with one user node in the database file, or on an alert with the scene left as
 * it was. Tests that expect an alert register OnAlert on the static game stream just before
 * building the scene and remove it in a finally block, so _alerts holds only alerts from that
 * test.
 */
using System.Collections.Generic;
using System.IO;
using eSavca.EventSystem;
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using GooglePlayGames;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        private readonly List<string> _alerts = new List<string>();

        private void OnAlert(BaseEvent e)
        {
            _alerts.Add((string)((Pack)((StreamEvent)e).Data).Parameters[0]);
        }

        [Fact]
        public void MasterSignsInCreatesTheUserAndLoadsMain()
        {
            Start.LoadingScene.Build();
            // Taken before the run so the loader's text can still be read once "Main" has loaded.
            Text info = (Text)SceneParts.Get(Object.FindObjectOfType<LoaderInfo>(), "_infoTField");

            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Main"));

            Assert.StartsWith("Loading: ", info.text);
            JObject db = JObject.Parse(File.ReadAllText(DbFile));
            Assert.NotNull(db["users"]["user-1"]);
            // Exactly one child under "users" shows the sign-in created a single user node.
            Assert.Single((JObject)db["users"]);
        }

        [Fact]
        public void ASecondStartLoadsTheSameUser()
        {
            Start.LoadingScene.Build();
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Main"));
            // The users node is kept as text so the second start can be compared to it exactly.
            string first = JObject.Parse(File.ReadAllText(DbFile))["users"].ToString();

            // The engine loop is reset so the second Build starts a fresh run that reads the
            // database file left by the first.
            EngineLoop.Reset();
            Start.LoadingScene.Build();
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Main"));

            JObject users = (JObject)JObject.Parse(File.ReadAllText(DbFile))["users"];
            Assert.Single(users);
            // Equal text means the second start reused the stored user and left its node
            // unchanged.
            Assert.Equal(first, users.ToString());
        }

        [Fact]
        public void FailedSignInRetriesThreeTimesThenAlerts()
        {
            PlayGamesPlatform.FailAuthenticationForTests = true;
            GameStream<DispatchedType>.AddEventListener(DispatchedType.Global_UI_AlertMsg, OnAlert);
            try
            {
                GameObject master = Start.LoadingScene.Build();

                // Three retries 3 s apart: no alert before the last one has failed.
                Frames(60 * 8);
                Assert.Empty(_alerts);
                Frames(60 * 2);

                Assert.Single(_alerts);
                Assert.Contains("FAIL TO CONNECT", _alerts[0]);
                // The test expects four MyGooglePlayService components on the master object at
                // this point.
                Assert.Equal(4, master.GetComponents<MyGooglePlayService>().Length);
                Assert.NotEqual("Main", SceneManager.GetActiveScene().name);
            }
            finally
            {
                GameStream<DispatchedType>.RemoveEventListener(DispatchedType.Global_UI_AlertMsg, OnAlert);
            }
        }

        [Fact]
        public void AFailedDatabaseReadAlertsInsteadOfWaiting()
        {
            // A failing database read must end in one alert within 120 frames, not in endless
            // waiting.
            Firebase.Database.FirebaseDatabase.FailReadsForTests = true;
            GameStream<DispatchedType>.AddEventListener(DispatchedType.Global_UI_AlertMsg, OnAlert);
            try
            {
                Start.LoadingScene.Build();
                Frames(120);

                Assert.Single(_alerts);
                Assert.Contains("FAIL TO CONNECT", _alerts[0]);
                Assert.NotEqual("Main", SceneManager.GetActiveScene().name);
            }
            finally
            {
                GameStream<DispatchedType>.RemoveEventListener(DispatchedType.Global_UI_AlertMsg, OnAlert);
            }
        }

        [Fact]
        public void AnotherBuildVersionInTheDatabaseRaisesTheMismatchAlert()
        {
            // The database file holds only a BuildVersion, and the expected alert quotes that
            // stored value.
            File.WriteAllText(DbFile, "{\"BuildVersion\":\"v0.3.0.1\"}");
            GameStream<DispatchedType>.AddEventListener(DispatchedType.Global_UI_AlertMsg, OnAlert);
            try
            {
                Start.LoadingScene.Build();
                Frames(120);

                Assert.Single(_alerts);
                Assert.Contains("Current game version is:v0.3.0.1", _alerts[0]);
                Assert.NotEqual("Main", SceneManager.GetActiveScene().name);
            }
            finally
            {
                GameStream<DispatchedType>.RemoveEventListener(DispatchedType.Global_UI_AlertMsg, OnAlert);
            }
        }
    }
}
