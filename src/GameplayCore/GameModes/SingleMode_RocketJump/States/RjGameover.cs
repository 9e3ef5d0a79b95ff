/*
 * Ends a rocket-jump match. Entry collects the scores of all Photon players and bots, works out
 * whether the local score reaches the third-best and at which index it sits, sends both in a
 * GameMode_OnReward event, then blocks and wipes the local warrior. Exit hides the stats panel.
 */
using Bots;
using GameplayCore.UI.StatisticPanel;
using Photon;
using System;
using System.Collections.Generic;
using System.Linq;
using eSavca.Utils.Singletons;
using eSavca.Observer;

namespace GameplayCore.GameModes.SingleMode_RocketJump.States
{
    internal class RjGameover : ABase_ModeState
    {
        public RjGameover(SingleModeRockJump item) : base(item) { }

        public override void Disabled()
        {
            SingletonMonoBehaviour<UIStatsPanel>.Instance.gameObject.SetActive(false);
        }

        public override void Enabled()
        {
            IEnumerable<PhotonPlayer> playerList = PhotonNetwork.playerList.OfType<PhotonPlayer>().ToList();
            IEnumerable<Bots.BotPlayer> botPlayersList = Bots.BotManager.playerList.ToList();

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
            // The sort is in descending order, so scoreLis[2] is the third-best score.
            scoreLis.Sort((val1, val2) => val2.CompareTo(val1));
            bool hasWin = false;
            // Two or fewer scores always count as a win. With more, tying the third-best still
            // wins, e.g. 9, 6, 6, 1 with myScore 6 gives true.
            if (scoreLis.Count < 3)
            {
                hasWin = true;
            }
            else
            {
                hasWin = scoreLis[2] <= myScore;
            }

            // The loop keeps the last index with an equal score, giving a zero-based place; in 9,
            // 6, 6, 1 a score of 6 gives 2.
            for(int i = 0; i < scoreLis.Count; i++)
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
            if(StateOwner.MyWarrion != null)
            {
                StateOwner.MyWarrion.DirectWipeMe(true);
            }
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        /// <summary>
        /// Bots that die after the match ends are not recreated.
        /// </summary>
        public override void OnBotDeath(int botID, bool directWipe) { }

        public override void Goto_Warmup()
        {
            GotoState<RjWarmup>();
        }
    }
}
