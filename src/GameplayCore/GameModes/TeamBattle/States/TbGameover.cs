/*
 * Ends a team battle match. It reads both sides' round-win counts from the room properties, ranks
 * the local player against all network players, and sends win and place in a GameMode_OnReward
 * event. It then aborts pending local warrior creation, wipes the live warrior, and shows and
 * refreshes the statistics panel, which Disabled hides again.
 */
using System.Linq;
using eSavca.Observer;
using eSavca.Utils.Singletons;
using GameplayCore.Managers;
using GameplayCore.UI.StatisticPanel;

namespace GameplayCore.GameModes.TeamBattle.States {
    class TbGameover : ABasicTbState {
        public TbGameover(SingleModeTeamDM item) : base(item) {}

        public override void Disabled()
        {
            SingletonMonoBehaviour<UIStatsPanel>.Instance.gameObject.SetActive(false);
        }

        public override void Enabled()
        {
            // The side with more round wins wins; the place counts the players with a higher score.
            var roomProps = PhotonNetwork.room.CustomProperties;
            // A missing win count is treated as 0 through the null-coalescing fallback.
            int redWins = (int)(roomProps[Settings.CustomPhotonData[PhotonCustomDataType.Room_TeamRedWinsCount]] ?? 0);
            int blueWins = (int)(roomProps[Settings.CustomPhotonData[PhotonCustomDataType.Room_TeamBlueWinsCount]] ?? 0);
            var myTeam = PhotonNetwork.player.GetTeam();
            // A player with no team never wins, and equal win counts count as a loss for both
            // sides; e.g. red 2 and blue 2 gives false.
            bool win = myTeam == PunTeams.Team.red ? redWins > blueWins : myTeam == PunTeams.Team.blue && blueWins > redWins;
            // Place is zero-based and ties share a place: with scores 10, 7, 7 and the local
            // player on 7, only one player is higher, so place is 1. Bots are not included.
            int place = PhotonNetwork.playerList.Count(p => p.GetScore() > PhotonNetwork.player.GetScore());
            StateOwner.DispatchEvent(new ERespond(DispatchedType.GameMode_OnReward, new Pack { Parameters = new object[] { win, place } }));

            StateOwner.AbortMyWarriorCreation();
            if (StateOwner.MyWarrion != null) {
                StateOwner.MyWarrion.DirectWipeMe(true);
            }

            SingletonMonoBehaviour<UIStatsPanel>.Instance.gameObject.SetActive(true);
            SingletonMonoBehaviour<UIStatsPanel>.Instance.UpdateInfo();
        }

        public override void Enabled(eSavca.Observer.Pack data) {}

        public override void Goto_Warmup() {
            GotoState<TbWarmup>();
        }
    }
}
