/*
 * Closes the match. On entry it logs the end-of-match analytics event, marks the state and calls
 * the owner's GameOver, then starts EndScene on the LevelManager, which leaves the room and loads
 * the end scene. Its reward handler answers GameMode_OnReward. It sets the winner flag and a chest
 * chosen by a local win counter, fills in gold and reputation, and builds one progress-bar step
 * per XP level crossed. It then saves the profile and pushes stats.
 */
using eSavca.Observer;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using Utils.Singletons;
using GameplayCore.Managers;
using UnityEngine;
using System.Collections;
using System;
using Database;
using Database.PlayerData;
using Database.Utils;
using Factory;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace GameplayCore.BaseModels.GameMode.States
{
    class GameOver : ABaseModeState
    {
        readonly float _timeStateLife;

        public GameOver(ABaseGameMode item, float timeLifeState) : base(item)
        {
            _timeStateLife = timeLifeState;
        }

        public override void Disabled()
        {
            // Removing the listener again on exit keeps the reward handler from outliving this
            // state.
            StateOwner.RemoveEventListener(OnEventHandler);
        }

        public override void Enabled()
        {
            SingletonMonoBehaviour<FirebaseAnal>.Instance.LogEvent(FirebaseAnal.FBEventType.EndMatch);
            StateOwner.AddEventListener(OnEventHandler);

            // The listener is added before StateOwner.GameOver() runs. Unity runs a coroutine up
            // to its first yield inside StartCoroutine, so EndScene's RemoveEventListener happens
            // before this method returns.
            TimeCount = _timeStateLife;
            StateOwner.CurrentStateType = GameModeStates.GameOver;
            StateOwner.DispatchEvent(new ERespond(DispatchedType.GameMode_SyncByMaster));

            StateOwner.GameOver();

            SingletonPhotonPunBehaviour<LevelManager>.Instance.StartCoroutine(EndScene());
        }

        public override void Enabled(Pack data)
        {
            SingletonMonoBehaviour<FirebaseAnal>.Instance.LogEvent(FirebaseAnal.FBEventType.EndMatch);

            StateOwner.CurrentStateType = GameModeStates.GameOver;
            StateOwner.GameOver();
            
            // Unlike Enabled(), this Pack path adds no reward listener and requests no sync. It
            // only takes the remaining time from Parameters[0].
            TimeCount = (float)(((object[])data.Parameters)[0]);

            SingletonPhotonPunBehaviour<LevelManager>.Instance.StartCoroutine(EndScene());
        }

        /// <summary>
        /// Running out of time does nothing here, because the scene change is driven by EndScene
        /// alone.
        /// </summary>
        protected override void TimesUp()
        {
        }

        /// <summary>
        /// A warmup RPC arriving after the match has ended is ignored.
        /// </summary>
        public override void RPC_Warmup(float timeRemaining)
        {
            
        }

        private void OnEventHandler(System.Object sender, ERespond e)
        {
            switch ((DispatchedType)e.EnumType)
            {
                // This is the only event handled. The Pack carries a bool winner flag at index 0
                // and an int at index 1.
                case DispatchedType.GameMode_OnReward:
                    {
                        Pack pack = (Pack)e.Data;
                        bool isMasterWinner = (bool)(((object[])pack.Parameters)[0]);
                        int prizeValue = (int)(((object[])pack.Parameters)[1]);

                        int score = PhotonNetwork.player.GetScore();
                        int kills = (int)PhotonNetwork.player.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalKills]];
                        int assis = (int)PhotonNetwork.player.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalAssists]];

                        int deaths = (int)PhotonNetwork.player.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalDeaths]];

                        RewardData _reward = ProfManager.Instance.DataGameProgress.TempReward;
                        _reward.YouAreAWinner = isMasterWinner;

                        if (isMasterWinner) {
                            // The counter is kept in PlayerPrefs under "winCount" and cycles
                            // through 1 to 30. Example: a stored 30 becomes 31 and resets to 1,
                            // while a stored 29 becomes 30.
                            int winCount = PlayerPrefs.GetInt("winCount", 0);
                            winCount++;
                            if(winCount > 30) {
                                winCount = 1;
                            }
                            PlayerPrefs.SetInt("winCount", winCount);


                            // Wins 4, 9, 12, 16, 21 and 25 give TYPE2 and win 30 gives TYPE3.
                            // Every other count gives TYPE1, including any value the default
                            // catches outside 1 to 30.
                            switch (winCount)
                            {
                                default:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 1:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 2:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 3:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 4:
                                    _reward.Chest = ChestBoxesType.TYPE2;
                                    break;
                                case 5:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 6:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 7:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 8:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 9:
                                    _reward.Chest = ChestBoxesType.TYPE2;
                                    break;
                                case 10:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 11:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 12:
                                    _reward.Chest = ChestBoxesType.TYPE2;
                                    break;
                                case 13:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 14:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 15:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 16:
                                    _reward.Chest = ChestBoxesType.TYPE2;
                                    break;
                                case 17:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 18:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 19:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 20:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 21:
                                    _reward.Chest = ChestBoxesType.TYPE2;
                                    break;
                                case 22:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 23:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 24:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 25:
                                    _reward.Chest = ChestBoxesType.TYPE2;
                                    break;
                                case 26:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 27:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 28:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 29:
                                    _reward.Chest = ChestBoxesType.TYPE1;
                                    break;
                                case 30:
                                    _reward.Chest = ChestBoxesType.TYPE3;
                                    break;
                            }
                        }

                        int goldReward = DataUtils.CalculateCurrentUserRation();
 
                        // Gold is taken directly from GOLD_byLevel. Reputation is the amount from
                        // CalculateCurrentUserRation minus the reputation the profile already
                        // holds, so it can be negative.
                        _reward.Currency[CurrencyType.Gold] = ProfManager.Instance.DataGameProgress.GOLD_byLevel;
                        _reward.Currency[CurrencyType.Reputation] = goldReward - ProfManager.Instance.DataGameProgress.GetCurrency(CurrencyType.Reputation);
                        
                        int prewXPLevel;
                        int currXP;
                        int addingXP;
                        XpProgressDatabase dataBase;
                        int collectedXP;


                        // currXP starts at the stored user XP and addingXP is the target after
                        // adding XP_byLevel. currXP is advanced as levels are passed.
                        prewXPLevel = ProfManager.Instance.DataGameProgress.XP_byLevel;
                        currXP = SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserXP;
                        collectedXP = 0;
                        addingXP = currXP + prewXPLevel;

                        dataBase = ((XpProgressDatabase)SingletonObject<ObjectsFactory>.Instance.GetDatabase(DatabaseType.XpProgress));
                        // Steps are appended to the profile's existing StepRewards list. This
                        // handler does not clear it.
                        List<StepRewardData> stepReward = ProfManager.Instance.DataGameProgress.StepRewards;


                        // Each entry's XPLimit is the upper edge of a level, with the previous
                        // entry's limit, or 0 for the first, as the lower edge. With limits in
                        // ascending order this adds one rewarded step per level crossed and one
                        // final partial step. Example: limits 100, 250 and 450, current 80 and
                        // target 280 give the steps 80→100, 0→150 and 0→30, on bars of 100, 150
                        // and 200.
                        dataBase.Data.Each((item, count) =>
                        {
                            if (addingXP >= item.XPLimit)
                            {
                                // A level is crossed when the target reaches its limit while the
                                // current XP is still below it. The bar starts at the XP already
                                // inside the level, or at 0 if the XP sits at the lower edge.
                                if (currXP < item.XPLimit)
                                {
                                    if (currXP > (count > 0 ? dataBase.Data[count - 1].XPLimit : 0))
                                    {
                                        collectedXP = currXP - (count > 0 ? dataBase.Data[count - 1].XPLimit : 0);

                                    }
                                    else
                                    {
                                        collectedXP = 0;
                                    }
                                    // Moving currXP to this limit makes the next level start
                                    // exactly at its lower edge, so its bar begins at 0.
                                    currXP = item.XPLimit;

                                    StepRewardData sd = new StepRewardData();
                                    sd.XP_from = collectedXP;
                                    sd.XP_to = item.XPLimit - (count > 0 ? dataBase.Data[count - 1].XPLimit : 0);
                                    sd.CurrBarLength = item.XPLimit - (count > 0 ? dataBase.Data[count - 1].XPLimit : 0);
                                    sd.Reward_Gold = item.Reward_Gold;
                                    sd.Reward_Crystels = item.Reward_Crystal;
                                    sd.Reward_Life = item.Supl_Health;
                                    stepReward.Add(sd);
                                }
                            }
                            else
                            {

                                // Only the level that holds the target, lower edge ≤ target <
                                // limit, gets this partial step. Later levels fail the check, and
                                // the step carries no rewards. The start uses currXP, which is the
                                // lower edge when a level was just crossed and the raw XP when
                                // none was.
                                if (addingXP >= (count > 0 ? dataBase.Data[count - 1].XPLimit : 0))
                                {
                                    collectedXP = count > 0 ? (addingXP - dataBase.Data[count - 1].XPLimit) : addingXP;
                                    StepRewardData sd = new StepRewardData();
                                    sd.XP_from = count > 0 ? currXP - dataBase.Data[count - 1].XPLimit : currXP;
                                    sd.XP_to = collectedXP;
                                    sd.CurrBarLength = item.XPLimit - (count > 0 ? dataBase.Data[count - 1].XPLimit : 0);
                                    sd.Reward_Gold = 0;
                                    sd.Reward_Crystels = 0;
                                    sd.Reward_Life = 0;
                                    stepReward.Add(sd);
                                }
                            }

                        });
                      

                        // The profile is saved after all reward fields and steps are set. The
                        // stats push follows.
                        ProfManager.Instance.Save();
                        SingletonEMonoBehaviour<FirebaseRDB>.Instance.UpdateStats(false, null);
                        break;
                    }
            }
        }

        IEnumerator EndScene()
        {
            StateOwner.RemoveEventListener(OnEventHandler);

            // The room's player list is stored before leaving, while it is still available.
            ProfManager.Instance.DataGameProgress.PlayersData = PhotonNetwork.playerList;

            // The master client stays until every other player has left. It yields one frame at a
            // time, so any remaining player keeps it waiting.
            if (PhotonNetwork.isMasterClient)
            {
                while (PhotonNetwork.playerList.Length > 1)
                {
                    yield return null;
                }
            }

            PhotonNetwork.LeaveRoom();
            // The end scene is loaded only after the room has really been left.
            while (PhotonNetwork.inRoom) { yield return null; }
            SingletonMonoBehaviour<MySceneLoader>.Instance.LoadScene("EndScene", false);
        }
    }
}
