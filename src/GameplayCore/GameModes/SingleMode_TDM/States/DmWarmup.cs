/*
 * Warm-up state of team deathmatch. Player data is reset on both entry and exit. The local warrior
 * is spawned at once only if none exists, and a death respawns it after the reborn delay. From
 * here the mode moves to awaiting players or to gameplay.
 */
using UnityEngine;

namespace GameplayCore.GameModes.SingleMode_TDM.States {
    internal class DmWarmup : ABase_ModeState {
        public DmWarmup(SingleModeTDM item) : base(item) {}

        public override void Disabled() {
            StateOwner.ResetPlayerData();
        }

        public override void Enabled() {
            StateOwner.ResetPlayerData();

            // An existing warrior is kept here, unlike DmGameplay entry, which always rebuilds it.
            if (StateOwner.MyWarrion == null) {
                CreateMyWarrior(0);
            }
        }

        public override void Enabled(eSavca.Observer.Pack data) {}

        public override void MyWarriorIsDead() {
            CreateMyWarrior(StateOwner._TimeReborn);
        }

        public override void Goto_Awaiting() {
            GotoState<DmAwaitingPlayers>();
        }

        public override void Goto_GamePlay() {
            GotoState<DmGameplay>();
        }
    }
}
