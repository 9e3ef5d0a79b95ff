/*
 * Waiting state of team battle. The local warrior is created only when none exists and the player
 * is on a team. This is checked both on entry and whenever the team changes, so a player who joins
 * a side while waiting gets a warrior straight away.
 */
using GameplayCore.Managers;

namespace GameplayCore.GameModes.TeamBattle.States {
    class TbAwaitingPlayers : ABasicTbState {
        public TbAwaitingPlayers(SingleModeTeamDM item) : base(item) {}

        public override void Disabled() { }

        public override void Enabled() {
            if (StateOwner.MyWarrion == null &&
                PhotonNetwork.player.GetTeam() != PunTeams.Team.none) {
                CreateMyWarrior();
            }
        }

        public override void Enabled(eSavca.Observer.Pack data) {}

        public override void OnMyPlayerTeamChanges() {
            if (StateOwner.MyWarrion == null &&
                PhotonNetwork.player.GetTeam() != PunTeams.Team.none) {
                CreateMyWarrior();
            }
        }

        public override void Goto_Warmup() {
            GotoState<TbWarmup>();
        }

        private void CreateMyWarrior() {
            // Calls the owner's overload without a delay argument, unlike TbGameplay, which passes
            // 3 seconds.
            StateOwner.CreateMyWarrior();
        }
    }
}
