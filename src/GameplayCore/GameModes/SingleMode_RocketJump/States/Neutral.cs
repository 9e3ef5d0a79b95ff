/*
 * Starting rocket-jump state, made current by Initialize. Nothing happens on entry or exit, and
 * requests for awaiting, warm-up, gameplay or game over go straight to the matching state, while
 * round-end requests fall through to the empty default.
 */
namespace GameplayCore.GameModes.SingleMode_RocketJump.States
{
    internal class Neutral : ABase_ModeState
    {
        public Neutral(SingleModeRockJump item) : base(item) { }

        public override void Disabled() { }

        public override void Enabled() { }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        public override void Goto_Awaiting()
        {
            GotoState<RjAwaitingPlayers>();
        }

        public override void Goto_Warmup()
        {
            GotoState<RjWarmup>();
        }

        public override void Goto_GamePlay()
        {
            GotoState<RjGameplay>();
        }

        public override void Goto_GameOver()
        {
            GotoState<RjGameover>();
        }
    }
}
