/*
 * Runs the active-play state of the rocket-jump mode. On entry it respawns the local warrior at
 * once, wipes every tracked bot, recreates one bot per entry in BotManager.playerList, and
 * subscribes to the owner's events until the state is left. A death of the local warrior schedules
 * a respawn after the owner's reborn delay. A round end moves to RjRoundEnd.
 */
using System.Collections.Generic;
using Bots;
using eSavca.Observer;
using GameplayCore.BaseModels.Warrior;

namespace GameplayCore.GameModes.SingleMode_RocketJump.States {
    internal class RjGameplay : ABase_ModeState {
        public RjGameplay(SingleModeRockJump item) : base(item) {}

        public override void Disabled() {
            StateOwner.RemoveEventListener(OnEventHandler);
        }

        public override void Enabled()
        {
            // An existing warrior is wiped and rebuilt, so each play phase starts from a fresh
            // spawn with no delay.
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

            // Emptied before recreation, so no entries from the earlier phase stay behind.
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
            GotoState<RjRoundEnd>();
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
