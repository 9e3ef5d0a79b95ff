/*
 * Main death-match play state. On entry it wipes any existing local warrior and creates a new one
 * at once, so every round starts with a fresh warrior, and it listens for mode events while
 * current. Deaths respawn after _TimeReborn, and the only move is to round end.
 */
using eSavca.Observer;
using eSavca.Utils.Singletons;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.Managers;
using UnityEngine;

namespace GameplayCore.GameModes.DeathMatch.States
{
    internal class DmGameplay : ABasicDmState
    {
        public DmGameplay(GameModeDeathMatch item) : base(item) { }

        public override void Disabled()
        {
            StateOwner.RemoveEventListener(OnEventHandler);
        }
        public override void Enabled()
        {
            if (StateOwner.MyWarrion == null)
            {
                CreateMyWarrior(timeDelay: 0f);
            }
            else
            {
                StateOwner.MyWarrion.DirectWipeMe(true);
                CreateMyWarrior(timeDelay: 0f);
            }

            // The listener added here is removed in Disabled, so it stays registered only while
            // this state is current.
            StateOwner.AddEventListener(OnEventHandler);
        }

        public override void Enabled(Pack data)
        {
        }

        public override void MyWarriorIsDead() { CreateMyWarrior(StateOwner._TimeReborn); }

        public override void Goto_GameRoundEnd() { GotoState<DmRoundEnd>(); }



        private void OnEventHandler(object sender, ERespond e)
        {
            switch (e.EnumType)
            {
                case DispatchedType.GameMode_OnNewTimeValue:
                    {

                    }
                    break;
            }
        }
    }
}
