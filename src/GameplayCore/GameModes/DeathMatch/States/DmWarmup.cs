/*
 * Death-match warm-up. ResetPlayerData runs both on entry and on exit, so whatever it clears is
 * cleared again before gameplay starts. The local warrior is created immediately if missing and
 * respawned after _TimeReborn when it dies. The state can move back to awaiting players or on to
 * gameplay.
 */
using eSavca.Observer;

namespace GameplayCore.GameModes.DeathMatch.States
{
    internal class DmWarmup : ABasicDmState
    {
        public DmWarmup(GameModeDeathMatch item) : base(item) { }

        public override void Disabled()
        {
            StateOwner.ResetPlayerData();
        }
        public override void Enabled()
        {
            StateOwner.ResetPlayerData();
            if (StateOwner.MyWarrion == null)
            {
                CreateMyWarrior(timeDelay: 0f);
            }
        }

        public override void Enabled(Pack data)
        {
        }

        public override void MyWarriorIsDead() { CreateMyWarrior(StateOwner._TimeReborn); }

        public override void Goto_Awaiting() { GotoState<DmAwaitingPlayers>(); }
        public override void Goto_GamePlay() { GotoState<DmGameplay>(); }
    }
}
