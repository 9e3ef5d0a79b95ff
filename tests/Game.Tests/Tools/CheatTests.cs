/*
 * Enters cheat codes the way a phone user would: four touches beginning in one frame make
 * CheatManager open the on-screen keyboard, and closing it with text applies the code. Gold must
 * reach both the local profile and the cloud file with the cheater statistic set. An unknown code
 * must change nothing and still let the next gesture work, and the debug codes must enable their
 * overlays.
 */
using System.IO;
using Cheats;
using Database.PlayerData;
using Mobile.Utils.Mono;
using eSavca.Utils.Singletons;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests.Tools
{
    /// <summary>Cheat codes, entered as on a phone: the four-touch gesture opens the keyboard, the typed code is applied.</summary>
    public class CheatTests : GameTest
    {
        public override void Dispose()
        {
            Input.TouchesForTests.Clear();
            GUI.DrawnForTests.Clear();
            // The codes change the static difficulty, so it is reset to AutoSelect for the next
            // test.
            Settings.CurrentLevelDiff = LevelDifficulty.AutoSelect;
            base.Dispose();
        }

        /// <summary>Touches top centre, centre, top-left and top-right for one frame, then types the code.</summary>
        private static void EnterCode(string code)
        {
            int w = Screen.width, h = Screen.height;
            foreach (Vector2 p in new[] { new Vector2(w * 0.5f, h - 10), new Vector2(w * 0.5f, h * 0.5f), new Vector2(10, h - 10), new Vector2(w - 10, h - 10) })
                Input.TouchesForTests.Add(new Touch { position = p, phase = TouchPhase.Began });
            // The keyboard reference is cleared first, so the NotNull check proves this gesture
            // opened a new keyboard.
            TouchScreenKeyboard.LastOpenedForTests = null;
            Frames(1);
            // Touches last one frame only, so the gesture is not repeated while the code is
            // applied.
            Input.TouchesForTests.Clear();
            Assert.NotNull(TouchScreenKeyboard.LastOpenedForTests);
            // Closing the keyboard with the code as its text, plus one frame, is what lets
            // CheatManager read and apply it.
            TouchScreenKeyboard.LastOpenedForTests.CloseForTests(code, false);
            Frames(1);
        }

        private int Gold()
        {
            return SingletonEObject<ProfManager>.Instance.DataGameProgress.GetCurrency(CurrencyType.Gold);
        }

        private JToken CloudUser()
        {
            return JObject.Parse(File.ReadAllText(DbFile))["users"]["user-1"];
        }

        [Fact]
        public void GoldCode_AddsGoldToTheCloudProfile_AndMarksTheCheater()
        {
            StartGame();
            new GameObject("Cheats").AddComponent<CheatManager>();
            Frames(1);
            int before = Gold();

            EnterCode("gold 100");

            // The gold change can land later than the next frame, so it is polled for up to 60
            // frames before the cloud file is read.
            Assert.True(RunUntil(() => Gold() == before + 100, 60));
            Assert.Equal(before + 100, (int)CloudUser()["Currency"]["Gold"]);
            // Statistic C set to 1 marks the account as having used a cheat.
            Assert.Equal(1, (int)CloudUser()["Statistics"]["C"]);
        }

        [Fact]
        public void UnknownCode_ChangesNothing_AndTheGestureWorksAgain()
        {
            StartGame();
            new GameObject("Cheats").AddComponent<CheatManager>();
            Frames(1);
            int before = Gold();
            // Difficulty starts at Normal so that any change made by the unknown code would show.
            Settings.CurrentLevelDiff = LevelDifficulty.Normal;

            EnterCode("money 100");
            Frames(30);
            Assert.Equal(before, Gold());
            Assert.Equal(LevelDifficulty.Normal, Settings.CurrentLevelDiff);

            // A second gesture still opens the keyboard and hard 3 sets Hard, so the bad code left
            // the manager working.
            EnterCode("hard 3");
            Assert.Equal(LevelDifficulty.Hard, Settings.CurrentLevelDiff);
        }
   
        [Fact]
        public void DebugCodes_TurnOnTheOverlays_AndInfoListsTheCodesInTheLog()
        {
            StartGame();
            GameObject go = new GameObject("Cheats");
            // The object stays inactive while the overlays are added and disabled, so none of them
            // runs before the codes turn them on.
            go.SetActive(false);
            go.AddComponent<CheatManager>();
            ErrorLog log = go.AddComponent<ErrorLog>();
            log.MySkin = new GUISkin();
            Behaviour[] overlays = { log, go.AddComponent<FPS>(), go.AddComponent<PhotonStatsGui>() };
            foreach (Behaviour b in overlays) b.enabled = false;
            go.SetActive(true);
            Frames(1);

            EnterCode("info");
            EnterCode("fps");
            EnterCode("photon");

            Assert.All(overlays, b => Assert.True(b.enabled));
            GUI.DrawnForTests.Clear();
            // OnGUI is called directly; the drawn text must be the info listing naming the gold
            // and hard codes.
            EngineLoop.CallMessage(log, "OnGUI");
            Assert.Contains(GUI.DrawnForTests, t => t.StartsWith("CHEATS INFO:") && t.Contains("gold : Add GOLD currency") && t.Contains("hard : LEVEL HARDNESS"));
        }
    }
}
