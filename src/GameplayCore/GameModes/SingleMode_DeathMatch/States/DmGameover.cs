/*
 * Final state of deathmatch. On entry it ranks the local score against all Photon players and
 * bots, dispatches a GameMode_OnReward event with the result, stops further local warrior creation
 * and wipes the existing warrior. Leaving the state hides the stats panel.
 */
using Bots;
using eSavca.Observer;
using eSavca.Utils.Singletons;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.UI.StatisticPanel;
using Photon;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameplayCore.GameModes.SingleMode_DeathMatch.States
{
    internal class DmGameover : ABase_ModeState
    {
        public DmGameover(SingleModeDeathMatch item) : base(item) { }

        public override void Disabled()
        {
            SingletonMonoBehaviour<UIStatsPanel>.Instance.gameObject.SetActive(false);
        }

        public override void Enabled()
        {
            IEnumerable<PhotonPlayer> playerList = PhotonNetwork.playerList.OfType<PhotonPlayer>().ToList();
            IEnumerable<BotPlayer> botPlayersList = BotManager.playerList.ToList();

            int myScore = PhotonNetwork.player.GetScore();
            int placeNumber = 0;
            List<int> scoreLis = new List<int>();
            foreach (var v in playerList)
            {
                scoreLis.Add(v.GetScore());
            }
            foreach (var v in botPlayersList)
            {
                scoreLis.Add(v.GetScore());
            }
            // The list is sorted highest first, so index 0 holds the best score.
            scoreLis.Sort((val1, val2) => val2.CompareTo(val1));
            bool hasWin = false;
            // With fewer than three scores, the player counts as winning. Otherwise, winning means
            // scoring at least the third-highest, e.g. scores 10, 8, 5, 2 with myScore 5 gives
            // hasWin true.
            if (scoreLis.Count < 3)
            {
                hasWin = true;
            }
            else
            {
                hasWin = scoreLis[2] <= myScore;
            }
            // placeNumber is the zero-based index of the last equal score, so ties report the
            // lower place: scores 10, 7, 7, 3 with myScore 7 give 2.
            for (int i = 0; i < scoreLis.Count; i++)
            {
                if (scoreLis[i] == myScore)
                    placeNumber = i;
            }


            StateOwner.DispatchEvent(
                new ERespond(
                    DispatchedType.GameMode_OnReward,
                    new Pack()
                    {
                        Parameters = new object[]
                        {
                            hasWin, placeNumber
                        }
                    }
                )
            );
            //-dont recreate again
            StateOwner.AbortMyWarriorCreation();
            if (StateOwner.MyWarrion != null)
            {
                StateOwner.MyWarrion.DirectWipeMe(true);
            }
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        /// <summary>
        /// No bot re-creation is scheduled once the game is over.
        /// </summary>
        public override void OnBotDeath(int botID, bool directWipe) { }

        public override void Goto_Warmup()
        {
            GotoState<DmWarmup>();
        }
    }
}
