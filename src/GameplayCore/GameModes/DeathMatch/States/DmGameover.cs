/*
 * Final death-match state. On entry it ranks the local score against all Photon players and bots,
 * then dispatches GameMode_OnReward carrying the winner flag and the zero-based place. After that
 * it aborts local warrior creation and wipes the current warrior. Leaving the state hides the
 * statistics panel, and the only move is back to warm-up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bots;
using eSavca.Observer;
using GameplayCore.UI.StatisticPanel;
using eSavca.Utils.Singletons;
using Photon;
using UnityEngine;

namespace GameplayCore.GameModes.DeathMatch.States
{
    internal class DmGameover : ABasicDmState
    {
        public DmGameover(GameModeDeathMatch item) : base(item) { }

        public override void Disabled()
        {
            SingletonMonoBehaviour<UIStatsPanel>.Instance.gameObject.SetActive(false);
        }

        public override void Enabled()
        {
            var photonPlayers = PhotonNetwork.playerList.OfType<PhotonPlayer>().ToList();
            var botPlayers = BotManager.playerList.ToList();

            var myScore = PhotonNetwork.player.GetScore();
            var myPlace = 0;
            var scoreList = new List<int>();

            foreach (var pl in photonPlayers)
            {
                scoreList.Add(pl.GetScore());
            }

            foreach (var pl in botPlayers)
            {
                scoreList.Add(pl.GetScore());
            }

            scoreList.Sort((val1, val2) => val2.CompareTo(val1));

            var isWinner = false;

            // With fewer than three scores, the player always counts as a winner. Otherwise the
            // local score must reach the third-highest: for scores 10, 8, 8, 5 and a local 8,
            // scoreList[2] is 8, so isWinner is true.
            if (scoreList.Count < 3)
            {
                isWinner = true;
            }
            else
            {
                isWinner = scoreList[2] <= myScore;
            }

            // Later matches overwrite earlier ones, so a tie yields the lowest-ranked index. In
            // the list above, a local 8 gets place 2, not 1.
            for (int i = 0; i < scoreList.Count; i++)
            {
                if (scoreList[i] == myScore)
                {
                    myPlace = i;
                }
            }


            StateOwner.DispatchEvent(new ERespond(DispatchedType.GameMode_OnReward, new Pack { Parameters = new object[] { isWinner, myPlace } }));


            // This state does not override MyWarriorIsDead, so once the warrior is wiped nothing
            // in this state recreates it.
            StateOwner.AbortMyWarriorCreation();
            if (StateOwner.MyWarrion != null)
            {
                StateOwner.MyWarrion.DirectWipeMe(true);
            }
        }

        public override void Enabled(Pack data)
        {
        }


        public override void Goto_Warmup()
        {
            GotoState<DmWarmup>();
        }
    }
}
