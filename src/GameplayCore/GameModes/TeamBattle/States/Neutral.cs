/*
 * Starting state of team battle, enabled directly by SingleModeTeamDM.Initialize. It does nothing
 * on entry or exit, and it can jump to awaiting players, warm-up, gameplay or game over, but not
 * to round end.
 */
namespace GameplayCore.GameModes.TeamBattle.States {
    internal class Neutral : ABasicTbState {
        public Neutral(SingleModeTeamDM item) : base(item) {}

        public override void Disabled() {}

        public override void Enabled() {}

        public override void Enabled(eSavca.Observer.Pack data) {}

        public override void Goto_Awaiting() {
            GotoState<TbAwaitingPlayers>();
        }

        public override void Goto_Warmup() {
            GotoState<TbWarmup>();
        }

        public override void Goto_GamePlay() {
            GotoState<TbGameplay>();
        }

        public override void Goto_GameOver() {
            GotoState<TbGameover>();
        }
    }
}
