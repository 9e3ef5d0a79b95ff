/*
 * Holds team deathmatch between rounds. Entry and exit do nothing, and bot deaths are ignored, so
 * no respawn is scheduled. Only a new round (DmGameplay) or the match end (DmGameover) leaves this
 * state.
 */
using eSavca.Observer;

namespace GameplayCore.GameModes.SingleMode_TDM.States {
    internal class DmRoundEnd : ABase_ModeState {
        public DmRoundEnd(SingleModeTDM item) : base(item) {
        }

        public override void Disabled() {
        }

        public override void Enabled() {
        }

        public override void Enabled(Pack data) {}

        public override void OnBotDeath(int botID, bool directWipe) {
        }

        public override void Goto_GamePlay() {
            GotoState<DmGameplay>();
        }

        public override void Goto_GameOver() {
            GotoState<DmGameover>();
        }
    }
}
