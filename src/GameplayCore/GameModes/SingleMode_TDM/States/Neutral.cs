/*
 * Starting state of team deathmatch, enabled directly by SingleModeTDM.Initialize. It does nothing
 * on entry or exit, and it can jump to awaiting players, warm-up, gameplay or game over, so the
 * mode can begin at any phase except round end.
 */
namespace GameplayCore.GameModes.SingleMode_TDM.States
{
    class Neutral : ABase_ModeState
    {
        public Neutral(SingleModeTDM item) : base(item) {}

        public override void Disabled() {
        }

        public override void Enabled() {
        }

        public override void Enabled(eSavca.Observer.Pack data) {}

        public override void Goto_Awaiting() {
            GotoState<DmAwaitingPlayers>();
        }

        public override void Goto_Warmup() {
            GotoState<DmWarmup>();
        }

        public override void Goto_GamePlay() {
            GotoState<DmGameplay>();
        }

        public override void Goto_GameOver() {
            GotoState<DmGameover>();
        }
    }
}
