/*
 * Waiting-for-players state of team deathmatch. On entry it spawns the local warrior at once if
 * none exists, and it respawns the warrior after the reborn delay when it dies. It leaves only for
 * warm-up.
 */
using GameplayCore.Managers;

namespace GameplayCore.GameModes.SingleMode_TDM.States {
    internal class DmAwaitingPlayers : ABase_ModeState {
        public DmAwaitingPlayers(SingleModeTDM item) : base(item) {}

        public override void Disabled() {
        }

        public override void Enabled() {
            if (StateOwner.MyWarrion == null) {
                CreateMyWarrior(0);
            }
        }

        public override void Enabled(eSavca.Observer.Pack data) {}

        public override void Goto_Warmup() {
            GotoState<DmWarmup>();
        }

        public override void MyWarriorIsDead() {
            CreateMyWarrior(StateOwner._TimeReborn);
        }
    }
}
