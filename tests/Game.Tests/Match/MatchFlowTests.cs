/*
 * Plays whole matches. MatchTest.Join starts the game, builds "GameScene" through MatchScene.Build
 * and returns the LevelManager. Each test then drives the engine with Frames, RunUntil and
 * RunUntilState, brings deaths in through Hit (a 10000-damage hit RPC), and checks several
 * results: the mode's state, the room and player custom properties, the reward kept by
 * ProfManager, PlayerPrefs and the database file. GameTest gives every test a fresh save folder,
 * database file and engine, and the assembly attribute runs tests one at a time, because the
 * static singletons and PhotonNetwork are shared. Join must come first, and a reward can only be
 * read after RunToEndScene.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Database.PlayerData;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.GameModes.SingleMode_TDM;
using GameplayCore.Managers;
using GameplayCore.SpecificModels.Other;
using GameplayCore.UI;
using GameplayCore.UI.GameModePanels.DM;
using GameplayCore.UI.GameModePanels.TB;
using GameplayCore.UI.StatisticPanel;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Match
{
    /// <summary>A match from LevelManager.Awake to "EndScene", for every mode.</summary>
    public class MatchFlowTests : MatchTest
    {
        /// <summary>
        /// Runs with Join's defaults: a 3 s round and 2 bots.
        /// </summary>
        [Fact]
        public void LevelManagerAwakeActivatesTheMapResetsSpawnsAndStartsTheMode()
        {
            LevelManager lm = Join(SelectedGameType.SingleMode_TDM);

            // Join sets CurrentMap to RocketJumpMap, and MatchScene.Maps lists Aztec then
            // RocketJumpMap, so only the second map object should be active after Awake.
            List<MapObjectData> maps = (List<MapObjectData>)SceneParts.Get(lm, "_maps");
            Assert.Equal(new[] { false, true }, maps.Select(m => m.MapObject.activeSelf));
            // The spawn list is built in the order none, red, blue, so indexing it by the team's
            // int value picks the red entry; a y scale of 0 is what this test expects right after
            // Awake.
            SpawnPointObject red = ((List<SpawnPointData>)SceneParts.Get(lm, "_spawnPoints"))[(int)PunTeams.Team.red].SpawnPoint;
            Assert.Equal(0f, red.transform.localScale.y);
            // In TDM the test expects the TB time panel to be shown and the DM panel to stay
            // hidden.
            Assert.True(Object.FindObjectOfType<UITbTimePlayerView>(true).gameObject.activeSelf);
            Assert.False(Object.FindObjectOfType<UIDmTimePlayerView>(true).gameObject.activeSelf);
            Assert.IsType<SingleModeTDM>(lm.Game);

            // The mode leaves its starting state only after one frame has run.
            Frames(1);
            Assert.Equal(GameModeStates.AwaitingPlayers, lm.Game.CurrentStateType);
            Assert.EndsWith(":\n1/3", ModeInfo());

            // MatchScene places each spawn point at x = (int)team * 10, so red (value 1) yields
            // (10, 0).
            Assert.Equal(new Vector2(10, 0), lm.GetRandomSpawnPoint(PunTeams.Team.red));
            // The spawn point's particle object is expected to be active one frame after the spawn
            // point was picked.
            Frames(1);
            Assert.True(((ParticleSystem)SceneParts.Get(red, "_particleSystem")).gameObject.activeSelf);
        }

        [Fact]
        public void SingleModeDeathMatchEndsOnTimeWithTheScoreRanking()
        {
            // Three bots kill the player once each: three scores above the player's put it out of the top three.
            LevelManager lm = Join(SelectedGameType.SingleMode_DeathMatch, roundSeconds: 30, bots: 3);
            // The kills must land in GameOn; a kill made earlier earns no progress (see
            // AKillBeforeTheRound…).
            RunUntilState(lm, GameModeStates.GameOn);
            foreach (int bot in new[] { 1000, 1001, 1002 })
            {
                // Before each hit the test waits up to 600 frames (10 s) for the player to be back
                // with health, so every one of the three hits kills a live warrior.
                Assert.True(RunUntil(() => lm.Game.MyWarrion != null && lm.Game.MyWarrion.Health > 0, 600));
                Hit(lm.Game.MyWarrion, bot);
            }

            RunToEndScene();
            RewardData reward = ProfManager.Instance.DataGameProgress.TempReward;
            Assert.False(reward.YouAreAWinner);
            Assert.Equal(ChestBoxesType.None, reward.Chest);
            Assert.Equal(0, PlayerPrefs.GetInt("winCount"));
            // The player's Deaths property counts all three kills.
            Assert.Equal(3, (int)PhotonNetwork.player.CustomProperties["Deaths"]);
        }

        [Fact]
        public void SingleModeTdmLosesOnTheTeamScoreTotalThoughThePlayerScored()
        {
            // The player is red with bot 1001; bot 1000 is blue. The player's kill gives red 2,
            // bot 1000's two kills give blue 4: red loses though the player made the top three.
            LevelManager lm = Join(SelectedGameType.SingleMode_TDM, roundSeconds: 10);
            RunUntilState(lm, GameModeStates.GameOn);
            // Both bots must exist before the hits, or GetBotPlayerByID returns null and Hit would
            // fail.
            Assert.True(RunUntil(() => lm.Game.MyWarrion != null && lm.Game.GetBotPlayerByID(1001) != null));
            Hit(lm.Game.GetBotPlayerByID(1000), PhotonNetwork.player.ID);
            Hit(lm.Game.GetBotPlayerByID(1001), 1000);
            Hit(lm.Game.MyWarrion, 1000);
            // The scores are checked here, before the 10 s round runs out, so the end result rests
            // on exactly these totals.
            Assert.Equal((2, 4), (PhotonNetwork.player.GetScore(), Bots.BotScoreExtensions.GetScore(Bots.BotManager.GetPlayerWithID(1000))));

            RunToEndScene();
            Assert.False(ProfManager.Instance.DataGameProgress.TempReward.YouAreAWinner);
        }

        [Fact]
        public void SingleModeCasualEndsARoundWhenOneSideIsDownAndTheMatchAtFiveRoundWins()
        {
            // Blue (bot 1000) kills the player and bot 1001: blue stands alone and wins each round.
            LevelManager lm = Join(SelectedGameType.SingleMode_Casual, roundSeconds: 60);
            for (int round = 1; round <= 5; round++)
            {
                RunUntilState(lm, GameModeStates.GameOn);
                Assert.True(RunUntil(() => lm.Game.MyWarrion != null && lm.Game.GetBotPlayerByID(1001) != null));
                Hit(lm.Game.GetBotPlayerByID(1001), 1000);
                Hit(lm.Game.MyWarrion, 1000);
                RunUntilState(lm, GameModeStates.RoundEnd);
                // R_blueW is a room property that grows by one each round, so after round n it
                // equals n.
                Assert.Equal(round, (int)PhotonNetwork.room.CustomProperties["R_blueW"]);
            }

            // After the fifth round win, the match goes on to EndScene without any further hit.
            RunToEndScene();
            Assert.False(ProfManager.Instance.DataGameProgress.TempReward.YouAreAWinner);
        }

        [Fact]
        public void SingleModeRockJumpEndsWhenThePlayerTouchesTheGoal()
        {
            LevelManager lm = Join(SelectedGameType.SingleMode_RockJump, roundSeconds: 600);
            RunUntilState(lm, GameModeStates.GameOn);
            Assert.True(RunUntil(() => lm.Game.MyWarrion != null));
            // 120 frames (2 s) of standing still inside a 600 s round must not end the mode.
            Frames(120);
            Assert.Equal(GameModeStates.GameOn, lm.Game.CurrentStateType);

            // The goal is a bare SpecialObject with no parent; handing it to OnHit is all it takes
            // to end a RockJump match with a win.
            SpecialObject goal = MatchScene.Make<SpecialObject>("Goal", null);
            lm.Game.MyWarrion.OnHit(goal);

            RunToEndScene();
            Assert.True(ProfManager.Instance.DataGameProgress.TempReward.YouAreAWinner);
        }

        [Theory]
        [InlineData(SelectedGameType.SingleMode_DeathMatch, 5)]
        [InlineData(SelectedGameType.SingleMode_TDM, 5)]
        [InlineData(SelectedGameType.SingleMode_RockJump, 3)]
        public void ABotKilledDuringPlayIsNotBroughtBackOnceTheRoundHasEnded(SelectedGameType mode, int rebornSeconds)
        {
            // The round ends 0.1 s before the bot's respawn comes due, which falls in the 0.25 s round end.
            LevelManager lm = Join(mode, roundSeconds: 600);
            RunUntilState(lm, GameModeStates.GameOn);
            Assert.True(RunUntil(() => lm.Game.GetBotPlayerByID(1000) != null));
            Hit(lm.Game.GetBotPlayerByID(1000), PhotonNetwork.player.ID);
            // With rebornSeconds 5 this runs 294 frames, 4.9 s at 1/60 s a frame, which stops 6
            // frames (0.1 s) short of the respawn.
            Frames(rebornSeconds * 60 - 6);
            Assert.Null(lm.Game.GetBotPlayerByID(1000));

            // The round is ended directly here instead of waiting out the 600 s round.
            lm.Game.DoRoundEnd(RoundEndCauseType.TimeUp);
            RunUntilState(lm, GameModeStates.GameOver);
            // The respawn fell due during the round end, yet the bot is still absent at GameOver.
            Assert.Null(lm.Game.GetBotPlayerByID(1000));
        }

        [Fact]
        public void InCasualABotKilledWhileAwaitingAndAgainInTheRoundStaysDown()
        {
            // The round starts 5 s after the last bot joins; a kill 1 s after that has its 5 s respawn fall due in the round.
            LevelManager lm = Join(SelectedGameType.SingleMode_Casual, roundSeconds: 60);
            // Up to 3000 frames (50 s) are allowed for both bots to join.
            Assert.True(RunUntil(() => lm.Game.GetBotPlayerByID(1000) != null && lm.Game.GetBotPlayerByID(1001) != null, 3000));
            // 60 frames is 1 s, still inside the 5 s wait before the round.
            Frames(60);
            Assert.Equal(GameModeStates.AwaitingPlayers, lm.Game.CurrentStateType);
            // This first kill happens while the mode is AwaitingPlayers.
            Hit(lm.Game.GetBotPlayerByID(1001), PhotonNetwork.player.ID);
            RunUntilState(lm, GameModeStates.GameOn);
            // The test waits for the bot to come back from the first death before killing it a
            // second time.
            Assert.True(RunUntil(() => lm.Game.GetBotPlayerByID(1001) != null));
            Hit(lm.Game.GetBotPlayerByID(1001), PhotonNetwork.player.ID);

            // 300 frames (5 s) let the respawn from the second kill fall due within the 60 s
            // round.
            Frames(60 * 5);
            Assert.Equal(GameModeStates.GameOn, lm.Game.CurrentStateType);
            Assert.Null(lm.Game.GetBotPlayerByID(1001));
        }

        [Fact]
        public void DeathMatchRunsWarmupAndRoundOnTheMastersStateAndEndsOnTime()
        {
            // Alone in the offline room, the network mode waits for players; the master's state RPC
            // (as a second client receives it) starts the warmup.
            LevelManager lm = Join(SelectedGameType.DeathMatch);
            Frames(60);
            Assert.Equal(GameModeStates.AwaitingPlayers, lm.Game.CurrentStateType);

            // The RPC handler is called directly, with Warmup, 1f and the current
            // PhotonNetwork.time; the state change it causes is visible at once, before any frame
            // runs.
            lm.PunRPCCall_LevelController_GameModeSetState(GameModeStates.Warmup, 1f, (float)PhotonNetwork.time, 0);
            Assert.Equal(GameModeStates.Warmup, lm.Game.CurrentStateType);
            RunUntilState(lm, GameModeStates.GameOn);

            // Alone in the room, the player finishes the match as the winner.
            RunToEndScene();
            Assert.True(ProfManager.Instance.DataGameProgress.TempReward.YouAreAWinner);
        }

        [Fact]
        public void TeamBattleEndsTheRoundWhenASideHasNoWarriorLeftCountsTheWinOnceAndRewards()
        {
            // Alone on red, the player's death leaves no warrior on either side: the mode's check gives red the round.
            LevelManager lm = Join(SelectedGameType.TeamBattle, roundSeconds: 60);
            // Joining alone puts the player on red, which the round result below relies on.
            Assert.Equal(PunTeams.Team.red, PhotonNetwork.player.GetTeam());
            lm.PunRPCCall_LevelController_GameModeSetState(GameModeStates.Warmup, 0.5f, (float)PhotonNetwork.time, 0);
            RunUntilState(lm, GameModeStates.GameOn);
            Assert.True(RunUntil(() => lm.Game.MyWarrion != null, 600));
            Frames(60);

            // Touching a DeathWall kills the player through OnHit, without any killer id.
            lm.Game.MyWarrion.OnHit(MatchScene.Make<DeathWall>("DeathWall", null));
            RunUntilState(lm, GameModeStates.RoundEnd);
            Assert.Equal("Red team WON !!!", ModeInfo());
            // R_redW counts this round exactly once.
            Assert.Equal(1, (int)PhotonNetwork.room.CustomProperties["R_redW"]);

            RunUntilState(lm, GameModeStates.GameOver);
            UIStatsPanel stats = UIStatsPanel.Instance;
            // The stats panel is shown at GameOver, before EndScene loads.
            Assert.True(stats.gameObject.activeSelf);
            Transform rows = (Transform)SceneParts.Get(stats, "_listTransform");
            UIItem row = Assert.Single(rows.Cast<Transform>()).GetComponent<UIItem>();
            // "Tester" comes from GAME_USER_NAME, which GameTest sets and Join copies into the
            // player's NickName; the single row shows the 0 kills.
            Assert.Equal(("Tester", "0"), (SceneParts.Shown(row, "_playerNameField"), SceneParts.Shown(row, "_killsField")));
            Assert.NotEqual("", SceneParts.Shown(stats, "_levelUserName"));

            RunToEndScene();
            Assert.True(ProfManager.Instance.DataGameProgress.TempReward.YouAreAWinner);
        }

        [Fact]
        public void AKillScoresKillerAndVictimAndEarnsXpGoldAndTheCloudKillCount()
        {
            LevelManager lm = Join(SelectedGameType.SingleMode_DeathMatch);
            RunUntilState(lm, GameModeStates.GameOn);
            // The BotManager entry is read before the hit so that the bot's properties can still
            // be checked once the bot is down.
            Bots.BotPlayer bot = Bots.BotManager.GetPlayerWithID(1000);

            Hit(lm.Game.GetBotPlayerByID(1000), PhotonNetwork.player.ID);

            Assert.Equal(1, (int)PhotonNetwork.player.CustomProperties["Kills"]);
            // One kill yields a score of 2 for the killer.
            Assert.Equal(2, PhotonNetwork.player.GetScore());
            Assert.Equal(1, (int)bot.CustomProperties["Deaths"]);
            Assert.Equal(0, Bots.BotScoreExtensions.GetScore(bot));
            Assert.Contains("Tester killed Bot 1", Object.FindObjectOfType<KillingInfo>().GetComponent<Text>().text);
            var progress = ProfManager.Instance.DataGameProgress;
            Assert.True(progress.XP_byLevel > 0 && progress.GOLD_byLevel > 0);

            RunToEndScene();
            // DbFile is the file GameTest hands over in GAME_FIREBASE_DB, and "user-1" is
            // GAME_USER_ID; the cloud kill count is checked only after EndScene.
            JObject user = (JObject)JObject.Parse(File.ReadAllText(DbFile))["users"]["user-1"];
            Assert.Equal(1, (int)user["Statistics"]["K"]);
        }

        [Fact]
        public void AKillBeforeTheRoundScoresButEarnsNoXpGoldOrCloudCount()
        {
            LevelManager lm = Join(SelectedGameType.SingleMode_DeathMatch);
            Assert.True(RunUntil(() => lm.Game.MyWarrion != null && lm.Game.GetBotPlayerByID(1000) != null));
            // The kill below happens before GameOn.
            Assert.Equal(GameModeStates.AwaitingPlayers, lm.Game.CurrentStateType);

            Hit(lm.Game.GetBotPlayerByID(1000), PhotonNetwork.player.ID);

            Assert.Equal(2, PhotonNetwork.player.GetScore());
            Assert.Equal(0, ProfManager.Instance.DataGameProgress.XP_byLevel);
            Assert.Equal(0, ProfManager.Instance.DataGameProgress.GOLD_byLevel);
            // The cloud kill list is still empty because the kill came before the round.
            Assert.Empty(FirebaseRDB.Instance.Kills);
        }

        [Fact]
        public void AWinBuildsTheRewardFromWinCountAndTheGoldEarned()
        {
            // Starting from 3, a win must raise winCount to 4, and the chest expected after that
            // is TYPE2.
            PlayerPrefs.SetInt("winCount", 3);
            LevelManager lm = Join(SelectedGameType.SingleMode_DeathMatch);
            RunUntilState(lm, GameModeStates.GameOn);
            Hit(lm.Game.GetBotPlayerByID(1001), PhotonNetwork.player.ID);
            // The gold is read straight after the kill, so the reward's gold can be compared
            // against it.
            int gold = ProfManager.Instance.DataGameProgress.GOLD_byLevel;

            RunToEndScene();
            // The reward is read back from the save file.
            ProfManager.Instance.Initialize();
            RewardData reward = ProfManager.Instance.DataGameProgress.TempReward;
            Assert.True(reward.YouAreAWinner);
            Assert.Equal(4, PlayerPrefs.GetInt("winCount"));
            Assert.Equal(ChestBoxesType.TYPE2, reward.Chest);
            // The reward's gold equals the gold earned during the match.
            Assert.Equal(gold, reward.Currency[CurrencyType.Gold]);
            Assert.NotEmpty(ProfManager.Instance.DataGameProgress.StepRewards);
        }

        [Fact]
        public void ExitGameLoadsTheMainScene()
        {
            LevelManager lm = Join(SelectedGameType.SingleMode_DeathMatch);
            // ExitGame should reach the main scene within 300 frames (5 s).
            lm.ExitGame();
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Main", 300));
        }
    }
}
