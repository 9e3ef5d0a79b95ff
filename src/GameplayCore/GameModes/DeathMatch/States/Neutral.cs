/*
 * Idle starting state of death match. It does nothing itself and only routes the first phase call
 * to awaiting, warm-up, gameplay or game over. A round-end call while neutral is ignored.
 */
using eSavca.Observer;

namespace GameplayCore.GameModes.DeathMatch.States
{
    internal class Neutral : ABasicDmState
    {
        public Neutral(GameModeDeathMatch item) : base(item) { }

        public override void Disabled() { }
        public override void Enabled() { }

        public override void Enabled(Pack data)
        {
        }

        public override void Goto_Awaiting() { GotoState<DmAwaitingPlayers>(); }
        public override void Goto_Warmup() { GotoState<DmWarmup>(); }
        public override void Goto_GamePlay() { GotoState<DmGameplay>(); }
        public override void Goto_GameOver() { GotoState<DmGameover>(); }
    }
}
