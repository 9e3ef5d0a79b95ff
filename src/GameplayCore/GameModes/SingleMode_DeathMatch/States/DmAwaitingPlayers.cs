/*
 * Waiting state for deathmatch. Entering creates the local warrior at once only if none exists, a
 * death recreates it after _TimeReborn, and the only transition it handles leads to DmWarmup.
 */
namespace GameplayCore.GameModes.SingleMode_DeathMatch.States
{
    internal class DmAwaitingPlayers : ABase_ModeState
    {
        public DmAwaitingPlayers(SingleModeDeathMatch item) : base(item) { }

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
            GotoState<DmWarmup>();
        }

        public override void MyWarriorIsDead()
        {
            CreateMyWarrior(StateOwner._TimeReborn);
        }
    }
}
