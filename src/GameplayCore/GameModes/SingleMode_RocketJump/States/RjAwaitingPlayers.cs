/*
 * Rocket-jump waiting state. The local warrior is created immediately on entry only when none
 * exists, a death brings it back after _TimeReborn, and warm-up is the only transition it answers.
 */
namespace GameplayCore.GameModes.SingleMode_RocketJump.States
{
    internal class RjAwaitingPlayers : ABase_ModeState
    {
        public RjAwaitingPlayers(SingleModeRockJump item) : base(item) { }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            if (StateOwner.MyWarrion == null)
            {
                CreateMyWarrior(0f);
            }
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        public override void Goto_Warmup()
        {
            GotoState<RjWarmup>();
        }

        public override void MyWarriorIsDead()
        {
            CreateMyWarrior(StateOwner._TimeReborn);
        }
    }
}
