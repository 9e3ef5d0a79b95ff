/*
 * Drives a running round: it counts the round time down, shows it as mm:ss and broadcasts each new
 * second. When time runs out it picks a round-end cause and asks to move to RoundEnd. Enabled() is
 * the full start: it takes the full duration, requests a sync and advances the room's round
 * counter. Enabled(Pack) resumes with a remaining time received over the network. RPC_RoundEnd
 * passes both the cause and the time on to RoundEnd.
 */
using eSavca.Observer;
using eSavca.Utils.Singletons;
using System;
using GameplayCore.UI.GameModePanels;
using UnityEngine;
using GameplayCore.UI;
using Bots;
using ExitGames.Client.Photon;

namespace GameplayCore.BaseModels.GameMode.States
{
    class GameOn : ABaseModeState
    {
        readonly float _timeStateLife;

        public GameOn(ABaseGameMode item, float timeState) : base(item)
        {
            _timeStateLife = timeState;
        }

        public override void Disabled()
        {
            SingletonMonoBehaviour<TimingInfo>.Instance.GameModeInfo = string.Empty;
            // The owner's remaining time is stored rounded down to whole seconds, so 42.9 becomes
            // 42.
            Database.PlayerData.ProfManager.Instance.DataGameProgress.TimeLeftInBattleOnLeave = Mathf.FloorToInt(StateOwner.TimeRemaining);
        }

        public override void Enabled()
        {
            SingletonMonoBehaviour<TimingInfo>.Instance.GameModeInfo = string.Empty;

            StateOwner.CurrentStateType = GameModeStates.GameOn;
            StateOwner.GameOn();
            // The round counter must already be an int in the room properties, because a missing
            // value cannot be unboxed. Example: a stored 2 is written back as 3.
            TimeCount = _timeStateLife;
            StateOwner.DispatchEvent(new ERespond(DispatchedType.GameMode_SyncByMaster));
            int current_round_number = (int)PhotonNetwork.room.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Room_CurrentRoundNumber]] + 1;
            
            PhotonNetwork.room.SetCustomProperties(new Hashtable() { { Settings.CustomPhotonData[PhotonCustomDataType.Room_CurrentRoundNumber], current_round_number } });
        }

        public override void Enabled(Pack data)
        {
            SingletonMonoBehaviour<TimingInfo>.Instance.GameModeInfo = string.Empty;

            StateOwner.CurrentStateType = GameModeStates.GameOn;
            StateOwner.GameOn();
            // Parameters[0] is the remaining time put in the Pack by RPC_GameOn callers such as
            // Idle and RoundEnd. This path neither requests a sync nor touches the round counter.
            TimeCount = (float)(((object[])data.Parameters)[0]);
        }

        public override void OnRoundEnd(RoundEndCauseType causeType)
        {
            // The move to RoundEnd is not made here. It is wrapped in a
            // GameMode_UpdateStateRequest that the owner's listeners act on, carrying the cause as
            // Parameters[0].
            StateOwner.DispatchEvent(new ERespond((master) => GotoState<RoundEnd>(new Pack() { Parameters = new object[] { causeType } }), false, DispatchedType.GameMode_UpdateStateRequest));
        }

        public override void ForceStop()
        {
            TimesUp();
        }

        protected override void ViewMessage()
        {
            TimeSpan time = TimeSpan.FromSeconds(Mathf.Floor(TimeCount));
            // Hours are folded into minutes, so 3725 seconds shows as "62:05".
            string str = string.Format("{0:D2}:{1:D2}", time.Minutes + time.Hours * 60, time.Seconds);
            SingletonMonoBehaviour<UIBaseTimePlayersView>.Instance.TimerText.text = str;
            StateOwner.DispatchEvent(new ERespond(DispatchedType.GameMode_OnNewTimeValue, TimeCount));
        }

        protected override void TimesUp()
        {
            var gameType = StateOwner.GameType;
            var endCause = RoundEndCauseType.TimeUp;

            // Only SingleMode_Casual decides a winner here. Humans and bots whose active-warrior
            // flag is 1 are counted per team. Example: red 3 and blue 2 gives RedTeamWin, while a
            // tie keeps TimeUp.
            if (gameType == SelectedGameType.SingleMode_Casual)
            {
                int red_players = 0;
                int blue_players = 0;
                foreach (PhotonPlayer photonPlayer in PhotonNetwork.playerList)
                {
                    if ((int)photonPlayer.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_HasActiveWarrior]] == 1)
                    {
                        if (photonPlayer.GetTeam() == PunTeams.Team.red) red_players++;
                        if (photonPlayer.GetTeam() == PunTeams.Team.blue) blue_players++;
                    }
                }
                foreach (BotPlayer bot in BotManager.playerList)
                {
                    if ((int)bot.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_HasActiveWarrior]] == 1)
                    {
                        if (bot.GetTeam() == PunTeams.Team.red) red_players++;
                        if (bot.GetTeam() == PunTeams.Team.blue) blue_players++;
                    }
                }
                if (red_players > blue_players) endCause = RoundEndCauseType.RedTeamWin;
                if (red_players < blue_players) endCause = RoundEndCauseType.BlueTeamWin;
            }


            StateOwner.DispatchEvent(new ERespond((master) => GotoState<RoundEnd>(new Pack() { Parameters = new object[] { endCause } }), false, DispatchedType.GameMode_UpdateStateRequest));
        }

        public override void RPC_RoundEnd(float timeRemaining, RoundEndCauseType endCause)
        {
            // RoundEnd reads Parameters[1] as time only when the cause is IsSingleMode. For any
            // other cause it uses its own duration.
            GotoState<RoundEnd>(new Pack() { Parameters = new object[] { endCause, timeRemaining } });
        }
    }
}
