/*
 * Final casual-mode state. On entry it reads both teams' round-win counts from the room properties
 * and decides whether the local player's team won. It then ranks the local score within the local
 * player's own team and dispatches GameMode_OnReward with the winner flag and that place. Finally
 * it aborts pending local warrior creation and wipes the current warrior. Leaving hides the
 * statistics panel, bot deaths are ignored, and the only move is back to warm-up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bots;
using eSavca.Observer;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.UI.StatisticPanel;
using eSavca.Utils.Singletons;
using Photon;
using UnityEngine;

namespace GameplayCore.GameModes.SingleMode_Casual.States
{
    internal class StateGameover : ABase_ModeState
    {
        public StateGameover(SingleModeCasual item) : base(item) { }

        public override void Disabled()
        {
            SingletonMonoBehaviour<UIStatsPanel>.Instance.gameObject.SetActive(false);
        }

        public override void Enabled()
        {
            // find winner
            var props = PhotonNetwork.room.CustomProperties;
            // A missing room property counts as zero wins.
            var teamRedRoundScore = (int)(props[Settings.CustomPhotonData[PhotonCustomDataType.Room_TeamRedWinsCount]] ?? 0);
            var teamBlueRoundScore = (int)(props[Settings.CustomPhotonData[PhotonCustomDataType.Room_TeamBlueWinsCount]] ?? 0);


            var photonPlayers = PhotonNetwork.playerList.OfType<PhotonPlayer>().ToList();
            var botPlayers = BotManager.playerList.ToList();

            var myScore = PhotonNetwork.player.GetScore();
            var myPlace = 0;
            var scoreListRed = new List<int>();
            var scoreListBlue = new List<int>();

            // Players and bots are split by team. Anyone not on red, including anyone with no
            // team, is ranked in the blue list.
            foreach (var pl in photonPlayers)
            {
                if (pl.GetTeam() == PunTeams.Team.red)
                {
                    scoreListRed.Add(pl.GetScore());
                }
                else
                {
                    scoreListBlue.Add(pl.GetScore());
                }
            }

            foreach (var pl in botPlayers)
            {
                if (pl.GetTeam() == PunTeams.Team.red)
                {
                    scoreListRed.Add(pl.GetScore());
                }
                else
                {
                    scoreListBlue.Add(pl.GetScore());
                }
            }

            scoreListRed.Sort((val1, val2) => val2.CompareTo(val1));
            scoreListBlue.Sort((val1, val2) => val2.CompareTo(val1));

            var isWinner = false;

            // Blue wins only with strictly more rounds won. A 2 to 2 tie goes to red, so red
            // members get isWinner true and blue members false.
            if (teamRedRoundScore < teamBlueRoundScore)
            {
                isWinner = PhotonNetwork.player.GetTeam() == PunTeams.Team.blue;
            }
            else
            {
                isWinner = PhotonNetwork.player.GetTeam() == PunTeams.Team.red;
            }

            // The place is the zero-based index in the player's own team list, compared only with
            // teammates. Later matches overwrite earlier ones, so red scores 9, 6, 6 with a local
            // 6 give place 2.
            if (PhotonNetwork.player.GetTeam() == PunTeams.Team.red)
            {
                for (int i = 0; i < scoreListRed.Count; i++)
                {
                    if (scoreListRed[i] == myScore)
                    {
                        myPlace = i;
                    }
                }
            }
            else
            {
                for (int i = 0; i < scoreListBlue.Count; i++)
                {
                    if (scoreListBlue[i] == myScore)
                    {
                        myPlace = i;
                    }
                }
            }


            StateOwner.DispatchEvent(new ERespond(DispatchedType.GameMode_OnReward, new Pack { Parameters = new object[] { isWinner, myPlace } }));



            StateOwner.AbortMyWarriorCreation();
            if (StateOwner.MyWarrion != null)
            {
                StateOwner.MyWarrion.DirectWipeMe(true);
            }
        }


        public override void Enabled(Pack data)
        {
        }

        public override void OnBotDeath(int botID, bool directWipe) { }
        public override void Goto_Warmup() { GotoState<StateWarmup>(); }
    }
}
