/*
 * Pause between deathmatch rounds. Entering and leaving do nothing, bot deaths schedule no
 * respawn, and the next step is either DmGameplay or DmGameover.
 */
using eSavca.Observer;
using eSavca.Utils;
using GameplayCore;

namespace GameplayCore.GameModes.SingleMode_DeathMatch.States
{
    internal class DmRoundEnd : ABase_ModeState
    {
        public DmRoundEnd(SingleModeDeathMatch item) : base(item) { }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        /// <summary>
        /// Bots dying here stay dead until DmGameplay creates them again on entry.
        /// </summary>
        public override void OnBotDeath(int botID, bool directWipe) { }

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
