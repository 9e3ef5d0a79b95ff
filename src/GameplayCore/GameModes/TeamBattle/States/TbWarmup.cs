/*
 * Warmup state for team battle. Player data is reset on entry and on exit. The local player gets a
 * warrior whenever they have a team but no warrior, and again right after each death. Moving on to
 * gameplay removes that warmup warrior first.
 */
using PunTeams;
using GameplayCore.GameModes.SingleMode_TDM;

namespace GameplayCore.GameModes.TeamBattle.States {
    // ===========================================================================
	internal class TbWarmup : ABasicTbState {
		public TbWarmup(SingleModeTeamDM item) : base(item) {
		}

		public override void Disabled() {
			StateOwner.ResetPlayerData();
		}

		public override void Enabled() {
			StateOwner.ResetPlayerData();
			if( StateOwner.MyWarrion == null && PhotonNetwork.player.GetTeam() != Team.none ) {
				CreateMyWarrior();
			}
		}

		public override void Enabled(eSavca.Observer.Pack data) {
		}

        public override void OnMyPlayerTeamChanges() {
            if( StateOwner.MyWarrion == null && PhotonNetwork.player.GetTeam() != Team.none ) {
				CreateMyWarrior();
			}
        }

		public override void MyWarriorIsDead() {
			if( PhotonNetwork.player.GetTeam() != Team.none ) {
				CreateMyWarrior();
			}
		}

		public override void Goto_Awaiting() {
			base.GotoState<TbAwaitingPlayers>();
		}

		public override void Goto_GamePlay() {
			if( StateOwner.MyWarrion != null ) {
				// Wipes the warmup warrior before the state change, so gameplay starts without it.
				StateOwner.MyWarrion.DirectWipeMe(true);
			}
			base.GotoState<TbGameplay>();
		}

		private void CreateMyWarrior() {
			StateOwner.CreateMyWarrior();
		}
	}
}
