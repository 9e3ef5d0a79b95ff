/*
 * Main deathmatch play state. Entering rebuilds the match from scratch: it replaces the local
 * warrior, wipes every tracked bot and spawns one bot per entry in BotManager.playerList. It then
 * listens to the owner's events until the state is left.
 */
using eSavca.Observer;
using eSavca.Utils;
using GameplayCore.BaseModels.Warrior;
using System.Collections.Generic;
using UnityEngine;
using Utils.Singletons;
using GameplayCore;

namespace GameplayCore.GameModes.SingleMode_DeathMatch.States
{
    internal class DmGameplay : ABase_ModeState
    {
        public DmGameplay(SingleModeDeathMatch item) : base(item) { }

        public override void Disabled()
        {
            StateOwner.RemoveEventListener(OnEventHandler);
        }

        public override void Enabled()
        {
            //-handle wipring for my_warrior
            if (StateOwner.MyWarrion == null)
            {
                // An existing warrior is wiped and replaced, so each entry into gameplay starts
                // with a fresh one and no delay.
                CreateMyWarrior(0f);
            }
            else
            {
                StateOwner.MyWarrion.DirectWipeMe(true);
                CreateMyWarrior(0f);
            }

            //-bots
            List<Pack> reference = new List<Pack>();
            // Bots are wiped from a copy of StateOwner.BotPlayers. Each Pack's Parameters[1] holds
            // the bot's ABasePlayer, and the list is cleared before new bots are created.
            foreach (var bp in StateOwner.BotPlayers)
            {
                reference.Add(bp);
            }
            foreach (var v in reference)
            {
                ((ABasePlayer)((object[])v.Parameters)[1]).DirectWipeMe(true);
            }
            StateOwner.BotPlayers.Clear();

            var bots = Bots.BotManager.playerList;
            foreach (var bot in bots)
            {
                StateOwner.CreateBot(bot.ID);
            }

            // The listener is added last and removed in Disabled, so it is attached only between
            // entering and leaving this state.
            StateOwner.AddEventListener(OnEventHandler);
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }


        public override void MyWarriorIsDead()
        {
            CreateMyWarrior(StateOwner._TimeReborn);
        }

        public override void Goto_GameRoundEnd()
        {
            GotoState<DmRoundEnd>();
        }

        private void OnEventHandler(object sender, ERespond e)
        {
            switch ((DispatchedType)e.EnumType)
            {
                case DispatchedType.GameMode_OnNewTimeValue:
                    break;
            }
        }
    }
}
