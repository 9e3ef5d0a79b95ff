/*
 * Pause between rounds. Entered with a cause in the Pack, it tells the owner how the round ended.
 * On a single-mode cause it takes its time from the Pack. Otherwise it uses its own duration,
 * requests a sync and adds the win to the room's team counters. When its timer runs out, it
 * requests either GameOver or another GameOn, based on the room's win counts against the maximum
 * rounds.
 */
using eSavca.Observer;
using UnityEngine;
using ExitGames.Client.Photon;

namespace GameplayCore.BaseModels.GameMode.States
{
    class RoundEnd : ABaseModeState
    {
        readonly float _timeStateLife;

        public RoundEnd(ABaseGameMode item, float timeState) : base(item)
        {
            _timeStateLife = timeState;
        }

        public override void Disabled()
        { }

        /// <summary>
        /// Nothing happens when RoundEnd is entered without data, because every caller passes the
        /// cause in a Pack.
        /// </summary>
        public override void Enabled()
        {

        }

        public override void Enabled(Pack data)
        {
            RoundEndCauseType roundEndCause = (RoundEndCauseType)(((object[])data.Parameters)[0]);

            StateOwner.CurrentStateType = GameModeStates.RoundEnd;
            StateOwner.RoundEnd(roundEndCause);

            // Parameters[1] exists only on the path from GameOn.RPC_RoundEnd, which sends the
            // cause and then the remaining time.
            if (roundEndCause == RoundEndCauseType.IsSingleMode)
            {
                TimeCount = (float)(((object[])data.Parameters)[1]);
            }
            else
            {
                TimeCount = _timeStateLife;
                StateOwner.DispatchEvent(new ERespond(DispatchedType.GameMode_SyncByMaster, roundEndCause));
              

                Hashtable room_props = PhotonNetwork.room.CustomProperties;
                // A missing counter counts as 0. Example: red at 2 with RedTeamWin writes 3, while
                // TimeUp changes neither counter.
                int red_wins_count = (int)(room_props[Settings.CustomPhotonData[PhotonCustomDataType.Room_TeamRedWinsCount]] ?? 0);
                int blue_wins_count = (int)(room_props[Settings.CustomPhotonData[PhotonCustomDataType.Room_TeamBlueWinsCount]] ?? 0);

                if (roundEndCause == RoundEndCauseType.RedTeamWin) PhotonNetwork.room.SetCustomProperties(new Hashtable() { { Settings.CustomPhotonData[PhotonCustomDataType.Room_TeamRedWinsCount], red_wins_count + 1 } });
                if (roundEndCause == RoundEndCauseType.BlueTeamWin) PhotonNetwork.room.SetCustomProperties(new Hashtable() { { Settings.CustomPhotonData[PhotonCustomDataType.Room_TeamBlueWinsCount], blue_wins_count + 1 } });
            }
        }

        protected override void TimesUp()
        {
            StateOwner.DispatchEvent(new ERespond((master) =>
                {
                    Hashtable c_p = PhotonNetwork.room.CustomProperties;

                    int current_round_number = (int)(c_p[Settings.CustomPhotonData[PhotonCustomDataType.Room_CurrentRoundNumber]] ?? 0);
                    int maximal_rounds = (int)(c_p[Settings.CustomPhotonData[PhotonCustomDataType.Room_MaxRounds]] ?? 0);
                    int red_score = (int)(c_p[Settings.CustomPhotonData[PhotonCustomDataType.Room_TeamRedWinsCount]] ?? 0);
                    int blue_score = (int)(c_p[Settings.CustomPhotonData[PhotonCustomDataType.Room_TeamBlueWinsCount]] ?? 0);

                    // The match ends when no maximum is set or either team has reached it.
                    // Example: a maximum of 3 with red at 3 gives GameOver, and red 2 against blue
                    // 1 gives GameOn.
                    if (maximal_rounds == 0 ||
                        red_score >= maximal_rounds || blue_score >= maximal_rounds)
                    {
                        
                        GotoState<GameOver>();
                    }
                    else
                    {
                        // GameOn.Enabled() advances the room's round counter for the next round.
                        GotoState<GameOn>();
                    }
                }, false, DispatchedType.GameMode_UpdateStateRequest));
        }

        public override void RPC_GameOn(float timeRemaining)
        {
            GotoState<GameOn>(new Pack() { Parameters = new object[] { timeRemaining } });
        }

        public override void RPC_GameOver(float timeRemaining)
        {
            GotoState<GameOver>(new Pack() { Parameters = new object[] { timeRemaining } });
        }
    }
}
