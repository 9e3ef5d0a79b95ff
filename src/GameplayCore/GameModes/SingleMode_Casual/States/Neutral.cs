/*
 * Idle starting state of the casual mode. It does nothing itself and only routes the first phase
 * call to awaiting, warm-up, gameplay or game over. A round-end call or bot death while neutral is
 * ignored.
 */
using eSavca.Observer;

namespace GameplayCore.GameModes.SingleMode_Casual.States
{
    internal class Neutral : ABase_ModeState
    {
        public Neutral(SingleModeCasual item) : base(item) { }

        public override void Disabled() { }
        public override void Enabled() { }

        public override void Enabled(Pack data)
        {
        }

        public override void Goto_Awaiting() { GotoState<StateAwaitingPlayers>(); }
        public override void Goto_Warmup() { GotoState<StateWarmup>(); }
        public override void Goto_GamePlay() { GotoState<StateGameplay>(); }
        public override void Goto_GameOver() { GotoState<StateGameover>(); }
    }
}
