using Database.PlayerData;
using GameplayCore.Managers;
using GameplayCore.UI;
using GameplayCore.UI.GameModePanels.TB;
using GameplayCore.UI.StatisticPanel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.SceneParts;

namespace Game.Tests.Match
{
    /// <summary>Issue 11, job 8 (the HUD panels not in MatchHudTests) and issue 10, job 2 (Casual's time-out rule).</summary>
    public class MatchPanelsTests : MatchTest
    {
        [Fact]
        public void CasualTimeOutGivesTheRoundToTheSideWithMoreWarriorsAndTheTbPanelShowsIt()
        {
            // Red: the player and bot 1001; blue: bot 1000. Nobody dies: red stands two to one.
            LevelManager lm = Join(SelectedGameType.SingleMode_Casual, roundSeconds: 2);
            RunUntilState(lm, GameModeStates.GameOn);
            Assert.True(RunUntil(() => lm.Game.MyWarrion != null && lm.Game.GetBotPlayerByID(1001) != null));
            RunUntilState(lm, GameModeStates.RoundEnd);
            Assert.Equal(1, (int)PhotonNetwork.room.CustomProperties["R_redW"]);

            Frames(30);
            UITbTimePlayerView panel = Object.FindObjectOfType<UITbTimePlayerView>();
            Assert.Equal(("1", "1", "0"), (Shown(panel, "_roundCount"), Shown(panel, "_roundWins_teamRed"), Shown(panel, "_roundWins_teamBlue")));
            Assert.Equal(2, ((Transform)SceneParts.Get(panel, "_playerAvatarsContainer_teamRed")).childCount);
            Assert.Equal(1, ((Transform)SceneParts.Get(panel, "_playerAvatarsContainer_teamBlue")).childCount);
        }

        [Fact]
        public void AKillCountsTheGoldUpAndMyDeathCountsDownToTheRespawn()
        {
            LevelManager lm = Join(SelectedGameType.SingleMode_DeathMatch, roundSeconds: 60);
            RunUntilState(lm, GameModeStates.GameOn);
            UIGoldHolder gold = MatchScene.Make<UIGoldHolder>("Gold", UIControls.Instance.transform.parent);
            Frames(1);
            Assert.Equal("0", Shown(gold, "_goldTField"));

            Hit(lm.Game.GetBotPlayerByID(1000), PhotonNetwork.player.ID);
            Frames(70);
            int earned = ProfManager.Instance.DataGameProgress.GOLD_byLevel;
            Assert.True(earned > 0);
            Assert.Equal(earned.ToString(), Shown(gold, "_goldTField"));

            GameplayCore.BaseModels.Warrior.ABasePlayer dead = lm.Game.MyWarrion;
            Hit(dead, 1001);
            Assert.True(RunUntil(() => Shown(TimingInfo.Instance, "_delayWarriorCreationText") != "", 120));
            int first = int.Parse(Shown(TimingInfo.Instance, "_delayWarriorCreationText"));
            Assert.True(RunUntil(() => Shown(TimingInfo.Instance, "_delayWarriorCreationText") == (first - 1).ToString(), 120));
            Assert.True(RunUntil(() => lm.Game.MyWarrion != null && lm.Game.MyWarrion != dead, 600));
            Assert.Equal("", Shown(TimingInfo.Instance, "_delayWarriorCreationText"));
        }

        [Fact]
        public void TeamBattleGameOverListsThePlayersInTheStatsPanel()
        {
            LevelManager lm = Join(SelectedGameType.TeamBattle, roundSeconds: 60);
            lm.PunRPCCall_LevelController_GameModeSetState(GameModeStates.Warmup, 0.5f, (float)PhotonNetwork.time, 0);
            RunUntilState(lm, GameModeStates.GameOn);
            Assert.True(RunUntil(() => lm.Game.MyWarrion != null, 600));
            Frames(60);
            lm.Game.MyWarrion.OnHit(MatchScene.Make<GameplayCore.SpecificModels.Other.DeathWall>("DeathWall", null));
            RunUntilState(lm, GameModeStates.GameOver);

            UIStatsPanel stats = UIStatsPanel.Instance;
            Assert.True(stats.gameObject.activeSelf);
            Transform rows = (Transform)SceneParts.Get(stats, "_listTransform");
            Assert.Equal(1, rows.childCount);
            UIItem row = rows.GetChild(0).GetComponent<UIItem>();
            Assert.Equal(("Tester", "0"), (Shown(row, "_playerNameField"), Shown(row, "_killsField")));
            Assert.NotEqual("", Shown(stats, "_levelUserName"));
        }

        [Fact]
        public void LosingTheConnectionShowsTheMessageAndReturnsToMainAfterSixSeconds()
        {
            LevelManager lm = Join(SelectedGameType.SingleMode_DeathMatch, roundSeconds: 60);
            RunUntilState(lm, GameModeStates.GameOn);
            UINetworkMsg msg = (UINetworkMsg)SceneParts.Get(lm, "_networkMsg");
            Assert.False(msg.gameObject.activeSelf);

            PhotonNetwork.Disconnect();
            Assert.True(msg.gameObject.activeSelf);
            Assert.StartsWith("Проблемы с соединением", Shown(msg, "_msgTField"));
            Frames(90);
            Assert.Equal("4 sec", Shown(msg, "_timeTField"));
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Main", 400));
        }
    }
}
