/*
 * Holds the rocket-jump mode between rounds. Entry and exit do nothing, and bot deaths are
 * ignored, so no respawn is scheduled. Only a new round (RjGameplay) or the match end (RjGameover)
 * leaves this state.
 */
using eSavca.Observer;

namespace GameplayCore.GameModes.SingleMode_RocketJump.States {
    internal class RjRoundEnd : ABase_ModeState {
        public RjRoundEnd(SingleModeRockJump item) : base(item) {
        }

        public override void Disabled() {
        }

        public override void Enabled() {
        }

        public override void Enabled(Pack data) {}

        public override void OnBotDeath(int botID, bool directWipe) {
        }

        public override void Goto_GamePlay() {
            GotoState<RjGameplay>();
        }

        public override void Goto_GameOver() {
            GotoState<RjGameover>();
        }
    }
}
