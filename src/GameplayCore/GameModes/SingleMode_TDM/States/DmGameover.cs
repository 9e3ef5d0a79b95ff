/*
 * Ends a team deathmatch match. On entry it totals the scores of every network player and every
 * bot per side, decides whether the local player won, and finds their zero-based place on their
 * own side. Both results go out in a GameMode_OnReward event. It then aborts any pending local
 * warrior creation and wipes the live warrior. Bot deaths are ignored, so no bot comes back.
 * Leaving, which only goes to warm-up, hides the statistics panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bots;
using eSavca.Observer;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using GameplayCore.Managers;
using GameplayCore.UI.StatisticPanel;

namespace GameplayCore.GameModes.SingleMode_TDM.States {
    internal class DmGameover : ABase_ModeState {
        public DmGameover(SingleModeTDM item) : base(item) {}

        public override void Disabled() {
            SingletonMonoBehaviour<UIStatsPanel>.Instance.gameObject.SetActive(false);
        }

        public override void Enabled() {
            // Photon players and bots are scored the same way and pooled into the two sides.
            var playerList = PhotonNetwork.playerList.OfType<PhotonPlayer>().ToList();
            var botPlayerList = BotManager.playerList.ToList();

            #region score counter

            var playerScore = PhotonNetwork.player.GetScore();

            var playerPosition = 0;

            var redTeamScores = new List<int>();
            var redTeamScoresSum = 0;

            var blueTeamScores = new List<int>();
            var blueTeamScoresSum = 0;

            // Anyone not on red, including players with no team, goes into the blue list and sum.
            foreach (var player in playerList) {
                if (player.GetTeam() == PunTeams.Team.red) {
                    redTeamScores.Add(player.GetScore());
                    redTeamScoresSum += player.GetScore();
                }
                else {
                    blueTeamScores.Add(player.GetScore());
                    blueTeamScoresSum += player.GetScore();
                }
            }

            foreach (var bot in botPlayerList) {
                if (bot.GetTeam() == PunTeams.Team.red) {
                    redTeamScores.Add(bot.GetScore());
                    redTeamScoresSum += bot.GetScore();
                }
                else {
                    blueTeamScores.Add(bot.GetScore());
                    blueTeamScoresSum += bot.GetScore();
                }
            }

            // Both lists are sorted high to low, so index 0 holds the top score and index 2 the
            // third.
            redTeamScores.Sort((val1, val2) => val2.CompareTo(val1));
            blueTeamScores.Sort((val1, val2) => val2.CompareTo(val1));

            var win = false;

            // A strictly higher side total decides the result; a player with no team can only win
            // on the tie path below.
            if (redTeamScoresSum > blueTeamScoresSum) {
                win = PunTeams.Team.red == PhotonNetwork.player.GetTeam();
            }
            else if (blueTeamScoresSum > redTeamScoresSum) {
                win = PunTeams.Team.blue == PhotonNetwork.player.GetTeam();
            }
            else {
                // On equal totals the player still wins if their side has fewer than three
                // entries, or if their score reaches the side's third-best; e.g. with side scores
                // 9, 7, 5, a player on 5 wins and a player on 4 loses.
                if (PhotonNetwork.player.GetTeam() == PunTeams.Team.blue) {
                    if (blueTeamScores.Count < 3) {
                        win = true;
                    }
                    else {
                        win = blueTeamScores[2] <= playerScore;
                    }
                }
                else {
                    if (redTeamScores.Count < 3) {
                        win = true;
                    }
                    else {
                        win = redTeamScores[2] <= playerScore;
                    }
                }
            }

            // The loop keeps the last index whose score equals the player's, so with ties the
            // player gets the lowest of the tied places; e.g. sorted 8, 6, 6 with a score of 6
            // gives position 2. It stays 0 if no entry matches.
            if (PhotonNetwork.player.GetTeam() == PunTeams.Team.blue) {
                for (var i = 0; i < blueTeamScores.Count; i++) {
                    if (blueTeamScores[i] == playerScore) {
                        playerPosition = i;
                    }
                }
            }
            else {
                for (var i = 0; i < redTeamScores.Count; i++) {
                    if (redTeamScores[i] == playerScore) {
                        playerPosition = i;
                    }
                }
            }

            #endregion

            // Win goes at index 0 and position at index 1, the same shape TbGameover dispatches.
            StateOwner.DispatchEvent(new ERespond(DispatchedType.GameMode_OnReward,
                new Pack {Parameters = new object[] {win, playerPosition}}));
            // Pending creation is aborted before the wipe, so the match ends with no local
            // warrior.
            StateOwner.AbortMyWarriorCreation();
            if (StateOwner.MyWarrion != null) {
                StateOwner.MyWarrion.DirectWipeMe(true);
            }
        }

        public override void Enabled(eSavca.Observer.Pack data) {}

        /// <summary>
        /// Overrides the base respawn, so bots killed after the match ends stay gone.
        /// </summary>
        public override void OnBotDeath(int botID, bool directWipe) {
        }

        public override void Goto_Warmup() {
            GotoState<DmWarmup>();
        }
    }
}
