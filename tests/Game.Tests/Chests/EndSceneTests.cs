/*
 * Runs the end-of-match flow: it fills the profile's reward data and Photon player properties,
 * loads "EndScene" built by ChestScenes.BuildEndScene, and presses continue or video on its
 * SceneController. Log messages captured from Application.logMessageReceived show whether an ad
 * was requested. Assertions cover the statistics rows, the win and lose panels, and gold, XP and
 * chests after the return to "Main". A reload with ProfManager.Instance.Initialize checks what was
 * saved.
 */
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using Bots;
using Database.PlayerData;
using EndScene.WarriorsStatistics;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests.Chests
{
    /// <summary>The end-of-match scene "EndScene": statistics, rewards and the video bonus.</summary>
    public class EndSceneTests : GameTest
    {
        /// <summary>
        /// Every Unity log message raised during one test. Ad requests are detected by their "show
        /// ad type" text.
        /// </summary>
        private readonly List<string> _logs = new List<string>();
        private EndSceneObjects _scene;

        private void OnLog(string text, string stack, LogType type) { _logs.Add(text); }

        public EndSceneTests()
        {
            Application.logMessageReceived += OnLog;
            // The builder stores the built objects in _scene each time "EndScene" is loaded, so
            // tests read them after EndMatch.
            EngineLoop.RegisterScene("EndScene", () => _scene = ChestScenes.BuildEndScene());
            EngineLoop.RegisterScene("Scenes/AppodealRewardVideo", () => new GameObject("RewardVideo").AddComponent<RewardVideoScene>());
        }

        public override void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            // Bots added in a test are removed and the "EndScene" builder is reset, so neither
            // leaks into the next test.
            BotManager.RemoveAllBots();
            EngineLoop.RegisterScene("EndScene", () => { });
            base.Dispose();
        }

        private static UserData Data { get { return ProfManager.Instance.DataGameProgress; } }

        /// <summary>
        /// Builds Photon custom properties under the keys from Settings.CustomPhotonData, with
        /// avatar id 1 and the given kills, assists and deaths.
        /// </summary>
        private static Hashtable Stats(int kills, int assists, int deaths)
        {
            Hashtable h = new Hashtable();
            h[Settings.CustomPhotonData[PhotonCustomDataType.Player_AvatarID]] = 1;
            h[Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalKills]] = kills;
            h[Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalAssists]] = assists;
            h[Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalDeaths]] = deaths;
            return h;
        }

        /// <summary>Starts the game, leaves a match with this reward (as GameOver does) and loads "EndScene".</summary>
        private void EndMatch(bool win, int gold, int xp, ChestBoxesType chest)
        {
            Settings.CurrentGameMode = SelectedGameType.SingleMode_TDM;
            // The local player, "Me" with 3 kills, 1 assist and 2 deaths, is the only entry in
            // PlayersData. Bots are added separately through BotManager.
            PhotonNetwork.player.NickName = "Me";
            PhotonNetwork.player.SetCustomProperties(Stats(3, 1, 2));
            Data.PlayersData = new[] { PhotonNetwork.player };
            RewardData r = Data.TempReward;
            r.YouAreAWinner = win;
            r.Currency[CurrencyType.Gold] = gold;
            // Reputation is +5 on a win and -3 on a loss; the win panel shows "+5".
            r.Currency[CurrencyType.Reputation] = win ? 5 : -3;
            r.Chest = chest;
            Data.StepRewards.Clear();
            // A single XP step from 0 to xp stands in for the match's XP gain, and the win test
            // later expects it unchanged.
            Data.StepRewards.Add(new StepRewardData { XP_from = 0, XP_to = xp, CurrBarLength = 100 });
            SceneManager.LoadScene("EndScene");
            Frames(2);
        }

        private static int Gold() { return FirebaseRDB.Instance.UserCurrency[CurrencyType.Gold]; }

        [Fact]
        public void StatisticsListPlayersAndBotsThenContinueShowsAnAdAndTheLosePanel()
        {
            // The bot with 4 kills, 0 assists, 1 death and score 5 is listed first as "1.". Only
            // the local player's line, the second one, is highlighted.
            BotPlayer bot = new BotPlayer(7, "Bot7");
            bot.SetCustomProperties(Stats(4, 0, 1));
            bot.SetScore(5);
            BotManager.AddBot(bot);
            StartGame();
            EndMatch(false, 20, 10, ChestBoxesType.None);

            Transform left = (Transform)SceneParts.Get(_scene.Statistics, "_leftContainer");
            Assert.True(_scene.Statistics.gameObject.activeSelf);
            Assert.False(_scene.WinPanel.activeSelf);
            Assert.False(_scene.LosePanel.activeSelf);
            Assert.Equal(2, left.childCount);
            UIWarriorLine first = left.GetChild(0).GetComponent<UIWarriorLine>();
            UIWarriorLine second = left.GetChild(1).GetComponent<UIWarriorLine>();
            Assert.Equal(new[] { "1.", "Bot7", "4", "0", "1", "5" }, new[] { SceneParts.Shown(first, "_lineCounter"), SceneParts.Shown(first, "_playerNameField"),
                SceneParts.Shown(first, "_killsField"), SceneParts.Shown(first, "_assistsField"), SceneParts.Shown(first, "_deathsField"), SceneParts.Shown(first, "_scoreField") });
            Assert.Equal("Me", SceneParts.Shown(second, "_playerNameField"));
            Assert.True(((Component)SceneParts.Get(second, "_highLightLine")).gameObject.activeSelf);
            Assert.False(((Component)SceneParts.Get(first, "_highLightLine")).gameObject.activeSelf);

            _scene.Controller.OnContinuePress();
            Frames(2);

            // Continuing after a loss logs an interstitial ad request, hides the statistics, shows
            // the lose panel and clears the bot list.
            Assert.Contains(_logs, l => l.Contains("show ad type " + Appodeal.INTERSTITIAL));
            Assert.False(_scene.Statistics.gameObject.activeSelf);
            Assert.True(_scene.LosePanel.activeSelf);
            Assert.Empty(BotManager.playerList);
        }

        [Fact]
        public void WinRewardsCountUpAndContinueGrantsThemAndReturnsToMain()
        {
            StartGame();
            EndMatch(true, 100, 40, ChestBoxesType.TYPE2);
            int gold = Gold();
            // After the player is registered as a buyer, continuing logs no ad at all. The 240
            // frames give the reward count-up time to finish.
            FirebaseRDB.Instance.RegBuyer(1.99f);
            _scene.Controller.OnContinuePress();
            Frames(240);

            Assert.DoesNotContain(_logs, l => l.Contains("show ad type"));

            Assert.True(_scene.WinPanel.activeSelf);
            Assert.Equal("100", SceneParts.Shown(_scene.Win, "_goldReward"));
            Assert.Equal("40", SceneParts.Shown(_scene.Win, "_expReward"));
            Assert.Equal("+5", SceneParts.Shown(_scene.Win, "_raitingReward"));
            // With a free slot, the win panel shows localized message 113 for the won chest.
            Assert.Equal(Localizator.LocalizationDictionary[Settings.CurrentLanguage][113], SceneParts.Shown(_scene.Win, "_chestMsg"));

            _scene.Controller.OnContinuePress();

            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Main", 10));
            Frames(2);
            Assert.Equal(gold + 100, Gold());
            // After the return to "Main" the gold is added once, XP keeps 0 to 40, the chest lands
            // in slot 0 and TempReward.Chest resets to None.
            Assert.Equal(new[] { 0, 40 }, new[] { Data.StepRewards[0].XP_from, Data.StepRewards[0].XP_to });
            Assert.Equal(ChestBoxesType.TYPE2, Data.GetChestAtSlot(0).ChestData.Type);
            Assert.Equal(ChestBoxesType.None, Data.TempReward.Chest);
            ProfManager.Instance.Initialize();
            Assert.Equal(ChestBoxesType.TYPE2, Data.GetChestAtSlot(0).ChestData.Type);
        }

        [Fact]
        public void AWinWithEverySlotFullSaysSoAndGrantsTheGoldWithoutTheChest()
        {
            StartGame();
            // Four chests fill every slot, so the won TYPE1 has nowhere to go. The gold is still
            // granted and the four TYPE3 chests stay.
            for (int i = 0; i < 4; i++) Data.AddChest(ChestBoxesType.TYPE3);
            EndMatch(true, 100, 40, ChestBoxesType.TYPE1);
            int gold = Gold();
            _scene.Controller.OnContinuePress();
            Frames(60);

            Assert.Equal("You have no free slot for new chest!", SceneParts.Shown(_scene.Win, "_chestMsg"));

            _scene.Controller.OnContinuePress();

            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Main", 10));
            Frames(2);
            Assert.Equal(gold + 100, Gold());
            for (int i = 0; i < 4; i++)
                Assert.Equal(ChestBoxesType.TYPE3, Data.GetChestAtSlot(i).ChestData.Type);
        }

        [Fact]
        public void AVideoAfterALostMatchGrantsTheBonusChest()
        {
            StartGame();
            EndMatch(false, 20, 10, ChestBoxesType.None);
            int gold = Gold();
            _scene.Controller.OnContinuePress();
            Frames(200);
            Assert.True(_scene.LoseChest.gameObject.activeSelf);
            // After a loss with a free slot, the bonus offer is a TYPE1 chest, which the video
            // grants into slot 0 along with the 20 gold.
            Assert.Equal(ChestBoxesType.TYPE1, _scene.LoseChest.Chest);

            _scene.Controller.OnVideoPlayPress();

            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Main", 10));
            Frames(2);
            Assert.Equal(gold + 20, Gold());
            ProfManager.Instance.Initialize();
            Assert.Equal(ChestBoxesType.TYPE1, Data.GetChestAtSlot(0).ChestData.Type);
            Assert.Equal(ChestBoxesType.None, Data.TempReward.Chest);
            Assert.Equal(new[] { 0, 10 }, new[] { Data.StepRewards[0].XP_from, Data.StepRewards[0].XP_to });
        }

        [Fact]
        public void WithEverySlotFullTheLoseVideoBonusIsGoldAndXpInsteadOfAChest()
        {
            StartGame();
            for (int i = 0; i < 4; i++) Data.AddChest(ChestBoxesType.TYPE3);
            EndMatch(false, 20, 10, ChestBoxesType.None);
            int gold = Gold();
            _scene.Controller.OnContinuePress();
            Frames(200);
            Assert.False(_scene.LoseChest.gameObject.activeSelf);

            _scene.Controller.OnVideoPlayPress();

            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Main", 10));
            Frames(2);
            // With every slot full, the lose video bonus doubles the match reward instead: gold 20
            // becomes 40 and XP 10 becomes 20.
            Assert.Equal(gold + 40, Gold());
            Assert.Equal(new[] { 0, 20 }, new[] { Data.StepRewards[0].XP_from, Data.StepRewards[0].XP_to });
            for (int i = 0; i < 4; i++)
                Assert.Equal(ChestBoxesType.TYPE3, Data.GetChestAtSlot(i).ChestData.Type);
        }
    }
}
