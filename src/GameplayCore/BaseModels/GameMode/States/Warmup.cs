/*
 * Pre-round countdown. Entered normally, it takes its full duration and requests a sync. Entered
 * with a Pack, it takes the remaining time sent over the network. Each second updates the info
 * text and the mm:ss timer. When time is up it requests GameOn. The master drops back to
 * PlayersWaiting if it is left alone in the room.
 */
using eSavca.Observer;
using eSavca.Utils.Singletons;
using GameplayCore.UI;
using UnityEngine;
using System;
using GameplayCore.UI.GameModePanels;
using Database.PlayerData;
using Database.Utils;
using ExitGames.Client.Photon;

namespace GameplayCore.BaseModels.GameMode.States
{
    class Warmup : ABaseModeState
    {
        readonly float _lifeStateTime;

        public Warmup(ABaseGameMode item, float lifeStateTime) : base(item)
        {
            _lifeStateTime = lifeStateTime;
        }

        public override void Disabled()
        {
            // The kill and death statistics are cleared both on entering and on leaving warmup, so
            // nothing counted during warmup carries into the round.
            ResetSomeUserData();
        }

        public override void Enabled()
        {
            StateOwner.CurrentStateType = GameModeStates.Warmup;
            StateOwner.Warmup();

            TimeCount = _lifeStateTime;
            StateOwner.DispatchEvent(new ERespond(DispatchedType.GameMode_SyncByMaster));

            ResetSomeUserData();            
        }

        public override void Enabled(Pack data)
        {
            StateOwner.CurrentStateType = GameModeStates.Warmup;
            StateOwner.Warmup();

            TimeCount = (float)(((object[])data.Parameters)[0]);

            ResetSomeUserData();
        }

        protected override void TimesUp()
        {
            // The move to GameOn uses Enabled(), so the round gets its full duration and the
            // room's round counter advances.
            StateOwner.DispatchEvent(new ERespond((master) => GotoState<GameOn>(), false, DispatchedType.GameMode_UpdateStateRequest));
        }

        protected override void ViewMessage()
        {
            TimeSpan time = TimeSpan.FromSeconds(Mathf.Floor(TimeCount));
            // Hours fold into minutes as in GameOn, but no GameMode_OnNewTimeValue event is sent
            // from this state.
            string str = string.Format("{0:D2}:{1:D2}", time.Minutes + time.Hours * 60, time.Seconds);
            SingletonMonoBehaviour<TimingInfo>.Instance.GameModeInfo = Localizator.LocalizationDictionary[Settings.CurrentLanguage][(int)LocalizationTags.WarmUpRoundStartDelting];
            SingletonMonoBehaviour<UIBaseTimePlayersView>.Instance.TimerText.text = str;
        }

        public override void OnPlayerLeaveRoom()
        {
            // The master returns to waiting when it is the last player in the room.
            if (PhotonNetwork.isMasterClient && PhotonNetwork.playerList.Length == 1)
            {
                GotoState<PlayersWaiting>();
            }
        }

        public override void RPC_GameOn(float timeRemaining)
        {
            GotoState<GameOn>(new Pack() { Parameters = new object[] { timeRemaining } });
        }

        #region

        void ResetSomeUserData()
        {
            ProfManager.Instance.DataGameProgress.DeathsStatistic.Clear();
            ProfManager.Instance.DataGameProgress.KillStatistic.Clear();
        }

        #endregion
    }
}
