using GameplayCore.BaseModels.GameMode;
using GameplayCore.Managers;
using UnityEngine;

namespace GameplayCore.GameModes.TeamBattle.States {
    internal class TbGameplay : ABasicTbState {
        /// <summary>
        /// Seconds left during which team counts are ignored; reset to 3 on every entry, because
        /// the same state object is reused across rounds.
        /// </summary>
        private float _timeIgnorePlayersCheck = 3f;

        public TbGameplay(SingleModeTeamDM item)
            : base(item) {}

        public override void Disabled() {}

        public override void Enabled()
        {
            // The grace window lets warriors spawned with the 3-second delay exist before an empty
            // side can end the round.
            _timeIgnorePlayersCheck = 3f;

            if (StateOwner.MyWarrion == null) {
                CreateMyWarrior();
            }
            else {
                StateOwner.MyWarrion.DirectWipeMe(true);
                CreateMyWarrior();
            }
        }

        public override void Enabled(eSavca.Observer.Pack data) {}

        public override void OnFrameUpdate() {
            base.OnFrameUpdate();

            // The countdown stops once the value reaches zero or below, so it may end slightly
            // negative.
            if (_timeIgnorePlayersCheck > 0) {
                _timeIgnorePlayersCheck -= Time.deltaTime;
            }
        }

        public override void OnTeamPlayerCountChange(int redPlayers, int bluePlayers) {
            // Only the master client ends rounds; other clients ignore the counts.
            if (PhotonNetwork.isMasterClient) {
                if (_timeIgnorePlayersCheck > 0) {
                    return;
                }

                // Blue is checked first, so if both sides are empty the red team wins.
                if (bluePlayers == 0) {
                    // The base RoundEnd state counts the win for the cause.
                    StateOwner.DoRoundEnd(RoundEndCauseType.RedTeamWin);
                }
                else if (redPlayers == 0) {
                    StateOwner.DoRoundEnd(RoundEndCauseType.BlueTeamWin);
                }
            }
        }

        public override void
        Goto_GameRoundEnd(RoundEndCauseType cause) {
            // The cause goes in element 0 of the Pack's object array, for TbRoundEnd to read.
            GotoState<TbRoundEnd>(
                new eSavca.Observer.Pack { Parameters = new object[] { cause } });
        }

        private void CreateMyWarrior() {
            StateOwner.CreateMyWarrior(3f);
        }
    }
}
