/*
 * Starting state of deathmatch, made current by Initialize. It does no work on entry or exit and
 * routes awaiting, warm-up, gameplay and game-over requests straight to the matching state, while
 * a round-end request falls to the empty default.
 */
namespace GameplayCore.GameModes.SingleMode_DeathMatch.States
{
    internal class Neutral : ABase_ModeState
    {
        public Neutral(SingleModeDeathMatch item) : base(item) { }

        public override void Disabled() { }

        public override void Enabled() { }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        public override void Goto_Awaiting()
        {
            GotoState<DmAwaitingPlayers>();
        }

        public override void Goto_Warmup()
        {
            GotoState<DmWarmup>();
        }

        public override void Goto_GamePlay()
        {
            GotoState<DmGameplay>();
        }

        public override void Goto_GameOver()
        {
            GotoState<DmGameover>();
        }
    }
}
