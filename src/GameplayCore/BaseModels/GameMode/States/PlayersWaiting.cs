/*
 * Waits for players before warmup. With real players, the master moves to Warmup once a second
 * player joins. In single mode, bots from BotManager are brought in one at a time after random
 * delays. When all of them are in, a start countdown runs and the state moves to Warmup. The
 * fields hold the bot countdowns, the next bot to create, and the entered and total bot counts
 * that AllBotsSetted refreshes.
 */
using UnityEngine;
using eSavca.Observer;
using eSavca.Utils.Singletons;
using GameplayCore.UI;
using GameplayCore.UI.GameModePanels;
using Bots;
using ExitGames.Client.Photon;

namespace GameplayCore.BaseModels.GameMode.States
{
    class PlayersWaiting : ABaseModeState
    {
        float _botEnterDelay;
        float _botRoundStartDelay;
        float _botAuxVar;
        bool _FLAG_botAllSet = false;

        int _nextBotID;
        int _maxBotsInGame;
        int _botsCountEntered;

        public PlayersWaiting(ABaseGameMode item) : base(item) { }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            SingletonMonoBehaviour<TimingInfo>.Instance.GameModeInfo = Localizator.LocalizationDictionary[Settings.CurrentLanguage][(int)LocalizationTags.AwaitingPlayers];
            SingletonMonoBehaviour<UIBaseTimePlayersView>.Instance.TimerText.text = "--:--";

            StateOwner.CurrentStateType = GameModeStates.AwaitingPlayers;
            StateOwner.AwaitingPlayers();

            if (StateOwner.SingleMode)
            {
                // The full check creates every bot already flagged as in game and counts the ones
                // still missing. The game starts at once if none are missing, and otherwise the
                // first bot delay is set.
                if (AllBotsSetted(true)) LaunchBotGame();
                else SetNextBotDelay();
            }
        }

        public override void Enabled(Pack data)
        { }

        public override void OnNewPlayerEnterRoom()
        {
            // The master moves when the room holds more than one player. It uses Enabled(), so
            // Warmup starts its full timer and requests a sync.
            if (PhotonNetwork.isMasterClient && PhotonNetwork.playerList.Length > 1)
            {
                GotoState<Warmup>();
            }
        }

        public override void OnFrameUpdate()
        {
            base.OnFrameUpdate();

            if (StateOwner.SingleMode)
            {
                if (!_FLAG_botAllSet)
                {
                    // When a delay runs out, the bot chosen by the last AllBotsSetted call is
                    // created. The quick check then either picks the next bot whose in-game flag
                    // is still 0, or finds all of them in.
                    _botEnterDelay -= Time.deltaTime;
                    if (_botEnterDelay < 0)
                    {
                        StateOwner.CreateBot(_nextBotID);
                        _botsCountEntered++;
                        if (AllBotsSetted()) LaunchBotGame();
                        else SetNextBotDelay();
                    }
                }
                else
                {
                    // Once all bots are in, the start countdown runs: 5 seconds, or 0 for
                    // RockJump. When it passes zero, the state moves to Warmup through Enabled().
                    _botRoundStartDelay -= Time.deltaTime;
                    if (_botRoundStartDelay < 0)
                    {
                        GotoState<Warmup>();
                    }
                    else
                    {
                        // Math.Round uses banker's rounding by default, so 3.4 shows "3" and 2.5
                        // shows "2".
                        var ss = System.Math.Round(_botRoundStartDelay);
                        SingletonMonoBehaviour<TimingInfo>.Instance.DelayWarriorCreation = System.Math.Round(ss).ToString();
                    }
                }
            }
        }

        public override void RPC_Warmup(float timeRemaining)
        {
            GotoState<Warmup>(new Pack() { Parameters = new object[] { timeRemaining } });
        }

        #region Private methods.

        void SetNextBotDelay()
        {
            // The next bot arrives after a random 0.1 to 7 seconds.
            _botEnterDelay = Random.Range(0.1f, 7.0f);
            // Both counts add one. Example: with 3 bots and 1 entered, the text shows 2/4.
            SingletonMonoBehaviour<TimingInfo>.Instance.GameModeInfo = Localizator.LocalizationDictionary[Settings.CurrentLanguage][(int)LocalizationTags.AwaitingPlayers] + ":\n" + (_botsCountEntered + 1) + "/" + (_maxBotsInGame + 1);
        }

        /// <summary>
        /// With fullAnalyze, the entered count starts at the bot total and loses one per bot whose
        /// flag is 0. _nextBotID ends up as the last such bot. Without it, the method returns false
        /// at the first missing bot and leaves _botsCountEntered unchanged. Example: 4 bots with 1
        /// missing gives 3 entered and false.
        /// </summary>
        bool AllBotsSetted(bool fullAnalyze = false)
        {
            var all_bots = BotManager.playerList;

            _maxBotsInGame = all_bots.Length;

            if (fullAnalyze)
            {
                _botsCountEntered = _maxBotsInGame;
            }

            for (int i = 0; i < all_bots.Length; i++)
            {
                Hashtable bot_props = all_bots[i].CustomProperties;

                if ((int)bot_props[Settings.CustomPhotonData[PhotonCustomDataType.Bot_AlreadyInGame]] == 0)
                {
                    _nextBotID = all_bots[i].ID;

                    if (fullAnalyze)
                    {
                        _botsCountEntered--;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (fullAnalyze)
                {
                    StateOwner.CreateBot(all_bots[i].ID);
                }
            }

            // In the quick check, true means the counter kept by OnFrameUpdate has reached the bot
            // total.
            return _maxBotsInGame == _botsCountEntered;
        }

        void LaunchBotGame()
        {
            _FLAG_botAllSet = true;
            _botRoundStartDelay = 5.0f;

            if (StateOwner.GameType == SelectedGameType.SingleMode_RockJump)
            {
                _botRoundStartDelay = 0.0f;
            }

            SingletonMonoBehaviour<TimingInfo>.Instance.GameModeInfo = Localizator.LocalizationDictionary[Settings.CurrentLanguage][(int)LocalizationTags.BotStatupRoundDelting];
        }

        #endregion Private methods.
    }
}
