/*
 * Waiting-for-players state of death match. On entry it creates the local warrior immediately if
 * none exists, and after a death it respawns the warrior once _TimeReborn has passed. The only
 * move from here is to warm-up.
 */
using eSavca.Observer;
using GameplayCore;
using UnityEngine;

namespace GameplayCore.GameModes.DeathMatch.States
{
    internal class DmAwaitingPlayers : ABasicDmState
    {
        public DmAwaitingPlayers(GameModeDeathMatch item) : base(item) { }

        public override void Disabled() { }
        public override void Enabled()
        {
            if (StateOwner.MyWarrion == null)
            {
                CreateMyWarrior(timeDelay: 0f);
            }
        }

        public override void Enabled(Pack data)
        {
        }


        public override void Goto_Warmup() { GotoState<DmWarmup>(); }

        public override void MyWarriorIsDead() { CreateMyWarrior(StateOwner._TimeReborn); }
    }
}
