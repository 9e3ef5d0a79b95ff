/*
 * Checks the HUD panels and rules that MatchHudTests leaves out, with a match joined through
 * MatchTest. The Casual test lets a 2-second round run out with nobody dead, then reads the room
 * properties and the team panel. The disconnect test drops the Photon connection in the middle of
 * a match and follows the network message until the game is back in the main scene.
 */
using GameplayCore.Managers;
using GameplayCore.UI;
using GameplayCore.UI.GameModePanels.TB;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.SceneParts;

namespace Game.Tests.Match
{
    /// <summary>The HUD panels not in MatchHudTests, and Casual's time-out rule.</summary>
    public class MatchPanelsTests : MatchTest
    {
        [Fact]
        public void CasualTimeOutGivesTheRoundToTheSideWithMoreWarriorsAndTheTbPanelShowsIt()
        {
            // Red: the player and bot 1001; blue: bot 1000. Nobody dies: red stands two to one.
            LevelManager lm = Join(SelectedGameType.SingleMode_Casual, roundSeconds: 2);
            RunUntilState(lm, GameModeStates.GameOn);
            // Both red warriors must exist before time runs out, or the two-to-one count the round
            // end relies on would not hold.
            Assert.True(RunUntil(() => lm.Game.MyWarrion != null && lm.Game.GetBotPlayerByID(1001) != null));
            RunUntilState(lm, GameModeStates.RoundEnd);
            // "R_redW" is the room property that stores red's round wins; after one round it
            // should be 1.
            Assert.Equal(1, (int)PhotonNetwork.room.CustomProperties["R_redW"]);

            // The panel is read half a second after the round end so it has had frames to refresh.
            Frames(30);
            UITbTimePlayerView panel = Object.FindObjectOfType<UITbTimePlayerView>();
            // The tuple compares, in order, the round count, red's wins and blue's wins.
            Assert.Equal(("1", "1", "0"), (Shown(panel, "_roundCount"), Shown(panel, "_roundWins_teamRed"), Shown(panel, "_roundWins_teamBlue")));
            Assert.Equal(2, ((Transform)SceneParts.Get(panel, "_playerAvatarsContainer_teamRed")).childCount);
            Assert.Equal(1, ((Transform)SceneParts.Get(panel, "_playerAvatarsContainer_teamBlue")).childCount);
        }

        [Fact]
        public void LosingTheConnectionShowsTheMessageAndReturnsToMainAfterSixSeconds()
        {
            LevelManager lm = Join(SelectedGameType.SingleMode_DeathMatch, roundSeconds: 60);
            RunUntilState(lm, GameModeStates.GameOn);
            UINetworkMsg msg = (UINetworkMsg)SceneParts.Get(lm, "_networkMsg");
            Assert.False(msg.gameObject.activeSelf);

            // The message is expected to show at once, in the same call, before any frame runs.
            PhotonNetwork.Disconnect();
            Assert.True(msg.gameObject.activeSelf);
            Assert.StartsWith("Проблемы с соединением", Shown(msg, "_msgTField"));
            // 90 frames are 1.5 s, so the six-second countdown reads "4 sec".
            Frames(90);
            Assert.Equal("4 sec", Shown(msg, "_timeTField"));
            // 400 frames are about 6.7 s, which leaves room for the rest of the six seconds and
            // the scene load.
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Main", 400));
        }
    }
}
