/*
 * Active-play state of team deathmatch. On entry it rebuilds the local warrior with no delay,
 * wipes every tracked bot, recreates one bot per entry in BotManager.playerList, and listens to
 * the owner's events until the state is left. A local death schedules a respawn after the reborn
 * delay. A round end moves to DmRoundEnd.
 */
using System.Collections.Generic;
using Bots;
using eSavca.Observer;
using GameplayCore.BaseModels.Warrior;

namespace GameplayCore.GameModes.SingleMode_TDM.States {
    internal class DmGameplay : ABase_ModeState {
        public DmGameplay(SingleModeTDM item) : base(item) {}

        public override void Disabled() {
            StateOwner.RemoveEventListener(OnEventHandler);
        }

        public override void Enabled()
        {
            // Any existing warrior is wiped and rebuilt, so every round starts from a fresh spawn.
            if (StateOwner.MyWarrion == null) {
                CreateMyWarrior(0);
            }
            else {
                StateOwner.MyWarrion.DirectWipeMe(true);
                CreateMyWarrior(0);
            }

            // The wipes iterate a copy, so BotPlayers is not being enumerated while each wipe
            // runs.
            var badBots = new List<Pack>();
            foreach (var botPlayer in StateOwner.BotPlayers) {
                badBots.Add(botPlayer);
            }

            // Each bot's Pack holds its player object at index 1 of an object array; any other
            // layout makes the casts throw.
            foreach (var botPlayer in badBots) {
                ((ABasePlayer)(((object[])botPlayer.Parameters)[1])).DirectWipeMe(true);
            }

            // Emptied before recreation, so no bots from the earlier round stay listed.
            StateOwner.BotPlayers.Clear();

            foreach (var botPlayer in BotManager.playerList) {
                StateOwner.CreateBot(botPlayer.ID);
            }



            // Subscribed last and removed in Disabled, so each entry must be matched by a
            // Disabled.
            StateOwner.AddEventListener(OnEventHandler);
        }

        public override void Enabled(Pack data) {}

        public override void MyWarriorIsDead() {
            CreateMyWarrior(StateOwner._TimeReborn);
        }

        public override void Goto_GameRoundEnd() {
            GotoState<DmRoundEnd>();
        }



        private void OnEventHandler(object sender, ERespond e) {
            var type = (DispatchedType)e.EnumType;
            switch (type) {
                case DispatchedType.GameMode_OnNewTimeValue:

                    break;
            }
        }
    }
}
