/*
 * Pause between death-match rounds. It does nothing on entry or exit and ignores deaths; it only
 * moves on to gameplay for the next round or to game over.
 */
using eSavca.Observer;

namespace GameplayCore.GameModes.DeathMatch.States
{
    internal class DmRoundEnd : ABasicDmState
    {
        public DmRoundEnd(GameModeDeathMatch item) : base(item) { }

        public override void Disabled() { }

        public override void Enabled() { }

        public override void Enabled(Pack data)
        {
        }

        public override void Goto_GamePlay() { GotoState<DmGameplay>(); }

        public override void Goto_GameOver() { GotoState<DmGameover>(); }
    }
}
