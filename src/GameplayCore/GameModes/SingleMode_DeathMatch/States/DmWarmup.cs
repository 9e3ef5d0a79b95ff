/*
 * Deathmatch warm-up. Player data is reset on both entry and exit, the local warrior is created
 * immediately if missing, and after a death it comes back following _TimeReborn.
 */
using UnityEngine;

namespace GameplayCore.GameModes.SingleMode_DeathMatch.States
{
    internal class DmWarmup : ABase_ModeState
    {
        public DmWarmup(SingleModeDeathMatch item) : base(item)
        {
        }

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
            // Bot respawns are left to the base OnBotDeath.
            CreateMyWarrior(StateOwner._TimeReborn);
        }

        public override void Goto_Awaiting()
        {
            GotoState<DmAwaitingPlayers>();
        }

        public override void Goto_GamePlay()
        {
            GotoState<DmGameplay>();
        }
    }
}
