/*
 * Warm-up state for the casual single mode. Player data is reset both on entering and on leaving,
 * the local warrior is created at once if it does not exist, and a dead warrior is recreated after
 * the owner's _TimeReborn delay.
 */
namespace GameplayCore.GameModes.SingleMode_Casual.States
{
    internal class StateWarmup : ABase_ModeState
    {
        public StateWarmup(SingleModeCasual item) : base(item) { }

        public override void Disabled()
        {
            StateOwner.ResetPlayerData();
        }

        public override void Enabled()
        {
            StateOwner.ResetPlayerData();

            //-create warriors
            if (StateOwner.MyWarrion == null)
            {
                CreateMyWarrior(0f);
            }
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        public override void MyWarriorIsDead()
        {
            CreateMyWarrior(StateOwner._TimeReborn);
        }

        public override void Goto_Awaiting()
        {
            GotoState<StateAwaitingPlayers>();
        }

        public override void Goto_GamePlay()
        {
            GotoState<StateGameplay>();
        }
    }
}
