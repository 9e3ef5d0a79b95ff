using GameplayCore.Managers;
using GameplayCore.UI;
using GameplayCore.UI.GameModePanels.DM;
using GameplayCore.UI.StatisticPanel;
using GameplayCore.UI.WarriorKillerData;
using UnityEngine;
using Xunit;

namespace Game.Tests.Match
{
    /// <summary>Issue 11, job 8: the HUD follows the match (timer and roster, combo, killer panel, controls).</summary>
    public class MatchHudTests : MatchTest
    {
        [Fact]
        public void TheHudShowsTimerRosterComboAndKillerAndHidesTheControlsUntilRespawn()
        {
            LevelManager lm = Join(SelectedGameType.SingleMode_DeathMatch, roundSeconds: 60);
            RunUntilState(lm, GameModeStates.GameOn);
            UIDmTimePlayerView roster = Object.FindObjectOfType<UIDmTimePlayerView>();
            Frames(90);
            Assert.Equal("00:58", roster.TimerText.text);

            Hit(lm.Game.GetBotPlayerByID(1000), PhotonNetwork.player.ID);
            Assert.Equal("+2", SceneParts.Shown(UIComboPanel.Instance, "_comboField"));
            Frames(30);
            Transform rows = (Transform)SceneParts.Get(roster, "_playerAvatarsContainer");
            Assert.Equal(3, rows.childCount);
            UIDmPlayerAvatarItem top = rows.GetChild(0).GetComponent<UIDmPlayerAvatarItem>();
            Assert.Equal("Tester", SceneParts.Shown(top, "_nickNameField"));
            Assert.Equal("2", SceneParts.Shown(top, "_scoreField"));

            Hit(lm.Game.MyWarrion, 1001);
            Assert.True(RunUntil(() => !UIControls.Instance.gameObject.activeSelf, 300));
            Assert.True(RunUntil(() => SceneParts.Shown(UIKillerPanel.Instance, "_nickName") == "Bot 2", 300));
            Assert.True(RunUntil(() => UIControls.Instance.gameObject.activeSelf, 600));
            Assert.NotNull(lm.Game.MyWarrion);
        }
    }
}
