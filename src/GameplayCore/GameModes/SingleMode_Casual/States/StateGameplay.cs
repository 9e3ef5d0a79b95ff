/*
 * Casual round play. On entry it replaces the local warrior, wipes every bot warrior the mode
 * tracks, and creates one bot per BotManager entry; it then listens for mode events while current.
 * Nobody respawns here. Each local death or ordinary bot death runs CheckEndRound, which asks the
 * mode to end the round once one team has no active warrior. The resulting cause travels to the
 * round-end state inside a Pack.
 */
using System;
using System.Collections.Generic;
using Bots;
using Database.PlayerData;
using eSavca.Observer;
using eSavca.Utils;
using eSavca.Utils.Helper;
using eSavca.Utils.Singletons;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.Managers;
using Photon;
using UnityEngine;
using Utils.SomeHeplers;

namespace GameplayCore.GameModes.SingleMode_Casual.States
{
    internal class StateGameplay : ABase_ModeState
    {
        public StateGameplay(SingleModeCasual item) : base(item) { }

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


            // The wipe loop runs over a copy, so it stays valid even if wiping a bot changes
            // StateOwner.BotPlayers. Each Pack holds the bot's ABasePlayer at index 1 of
            // Parameters.
            List<Pack> packs = new List<Pack>();
            foreach (var pack in StateOwner.BotPlayers)
                packs.Add(pack);
            foreach (Pack pack in packs)
                ((ABasePlayer)((object[])pack.Parameters)[1]).DirectWipeMe(true);
            StateOwner.BotPlayers.Clear();


            BotPlayer[] botsArr = BotManager.playerList;
            for (int i = 0; i < botsArr.Length; i++)
            {
                StateOwner.CreateBot(botsArr[i].ID);
            }

            StateOwner.AddEventListener(OnEventHandler);
        }

        public override void Enabled(Pack data)
        {
        }

        /// <summary>
        /// The camera stops following its targets, moves to (0, 0) over 0.5 s and eases its
        /// orthographic size from the current value to 107 over 1 s. The round check then runs.
        /// </summary>
        public override void MyWarriorIsDead()
        {
            Camera.main.GetComponent<FollowTarget>().RemoveAll();
            iTween.MoveTo(Camera.main.gameObject, iTween.Hash("x", 0f, "y", 0f, "time", 0.5f, "easetype", iTween.EaseType.easeOutSine));
            iTween.ValueTo(Camera.main.gameObject, iTween.Hash(
                "from", Camera.main.orthographicSize,
                "to", 107f,
                "time", 1f,
                "easetype", iTween.EaseType.easeOutSine,
                "onupdate", (System.Action<object>)((object val) =>
                {
                    Camera.main.orthographicSize = (float)val;
                })));


            CheckEndRound();
        }

        public override void Goto_GameRoundEnd(RoundEndCauseType cause) { GotoState<StateRoundEnd>(new Pack { Parameters = new object[] { cause } }); }

        public override void OnBotDeath(int botID, bool directWipe)
        {
            // Bot deaths flagged directWipe skip the round check; only ordinary bot deaths can end
            // the round.
            if (!directWipe) { CheckEndRound(); }
        }


        /// <summary>
        /// Counts live warriors per team from the local player and the bots only, where a live
        /// warrior has Player_HasActiveWarrior equal to 1. A team of none counts for neither side.
        /// Blue is checked first, so if both counts are zero the round ends as RedTeamWin. For
        /// example, a live red local player with no active blue bots also gives RedTeamWin.
        /// </summary>
        private void CheckEndRound()
        {
            var teamRed = 0;
            var teamBlue = 0;

            // Check my data
            if ((int)PhotonNetwork.player.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_HasActiveWarrior]] == 1)
            {
                var team = PhotonNetwork.player.GetTeam();
                if (team == PunTeams.Team.blue) { teamBlue += 1; }
                if (team == PunTeams.Team.red) { teamRed += 1; }
            }

            // Check bots data
            var botsArr = BotManager.playerList;
            foreach (var bot in botsArr)
            {
                if ((int)bot.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_HasActiveWarrior]] == 1)
                {
                    var team = bot.GetTeam();
                    if (team == PunTeams.Team.blue) { teamBlue += 1; }
                    if (team == PunTeams.Team.red) { teamRed += 1; }
                }
            }


            // If need to end the round - tell it
            if (teamBlue == 0) { StateOwner.DoRoundEnd(RoundEndCauseType.RedTeamWin); }
            else if (teamRed == 0) { StateOwner.DoRoundEnd(RoundEndCauseType.BlueTeamWin); }
        }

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
