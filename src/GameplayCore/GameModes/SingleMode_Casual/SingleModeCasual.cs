/*
 * Runs the casual single-player mode, a team game that includes bots, using the same six-phase
 * state graph as death match but with its own states and timings. Phase calls, the local warrior's
 * death and each bot death are forwarded to the current state after the base class has handled
 * them. Unlike death match, the round-end cause reaches the states, the round-end state receives
 * the end-screen time, and ResurectAfterDieInstant is false.
 */
using System;
using System.Linq;
using Bots;
using Database.PlayerData;
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils;
using eSavca.Utils.Helper;
using GameplayCore.BaseModels.GameMode;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.GameModes.SingleMode_Casual.States;
using GameplayCore.Managers;
using GameplayCore.UI.StatisticPanel;
using eSavca.Utils.Singletons;
using Photon;
using UnityEngine;
using Utils.Singletons;

namespace GameplayCore.GameModes.SingleMode_Casual
{
    public class SingleModeCasual : ABaseGameMode, IStateObject<IBase_ModeState>
    {
        /// <summary>
        /// Timings in seconds: no warm-up, a 5 s end-of-round screen and a 12 s final screen. The
        /// value 5 is passed to Init as the rounds-to-win count.
        /// </summary>
        private const float _timeWarmUp = 0f;
        private const float _timeEndRoundScreen = 5f;
        private const float _timeEndScreen = 12f;
        private const int _totalRoundsToWin = 5;
        private IBase_ModeState _currState;
        private IBase_ModeState _prevState;

        /// <summary>
        /// Respawn delay in seconds, used by the awaiting state for the local warrior and for bots.
        /// The gameplay state respawns nobody.
        /// </summary>
        protected internal float _TimeReborn = 5f;

        public SingleModeCasual() { }

        public override SelectedGameType GameType => SelectedGameType.SingleMode_Casual;

        /// <summary>
        /// Returns false to the base class. In gameplay, a warrior that dies stays dead until
        /// gameplay is entered again.
        /// </summary>
        protected override bool ResurectAfterDieInstant => false;

        public override void Initialize()
        {
            // ... must be turn off
            SingletonMonoBehaviour<UIStatsPanel>.Instance.gameObject.SetActive(false);

            // STATES
            Neutral neutral = new Neutral(this);
            StateAwaitingPlayers awaitPlayers = new StateAwaitingPlayers(this);
            StateWarmup warmupPlayers = new StateWarmup(this);
            StateGameplay gameplay = new StateGameplay(this);
            // The round-end state receives the end-of-round screen time directly.
            StateRoundEnd roundEnd = new StateRoundEnd(this, _timeEndRoundScreen);
            StateGameover gameOver = new StateGameover(this);

            // STATE MACHINE
            neutral.AvailableStates = new ABase_ModeState[] { awaitPlayers, warmupPlayers, gameplay, gameOver }; //Все что может выбрать ДЛЯ СЕБЯ
            awaitPlayers.AvailableStates = new ABase_ModeState[] { neutral, warmupPlayers }; //Все что может выбрать ДЛЯ СЕБЯ
            warmupPlayers.AvailableStates = new ABase_ModeState[] { neutral, awaitPlayers, gameplay }; //Все что может выбрать ДЛЯ СЕБЯ
            gameplay.AvailableStates = new ABase_ModeState[] { neutral, roundEnd }; //Все что может выбрать ДЛЯ СЕБЯ
            roundEnd.AvailableStates = new ABase_ModeState[] { neutral, gameplay, gameOver }; //Все что может выбрать ДЛЯ СЕБЯ
            gameOver.AvailableStates = new ABase_ModeState[] { neutral, warmupPlayers }; //Все что может выбрать ДЛЯ СЕБЯ

            // Neutral is current and enabled before Init runs, so later phase calls have a state
            // to forward to.
            _currState = neutral;
            _currState.Enable();

            // TIME SETTINGS
            Init(_timeWarmUp, Settings.RoundSeconds, _timeEndRoundScreen, _timeEndScreen, _totalRoundsToWin,
                false, true);
        }

        public override void DoFrameUpdate()
        {
            base.DoFrameUpdate();
        }

        public override void AwaitingPlayers() { _currState.Goto_Awaiting(); }
        public override void Warmup() { _currState.Goto_Warmup(); }
        public override void GameOn() { _currState.Goto_GamePlay(); }
        /// <summary>
        /// The cause is passed on so the gameplay state can hand it to round end inside a Pack.
        /// </summary>
        public override void RoundEnd(RoundEndCauseType cause) { _currState.Goto_GameRoundEnd(cause); }
        public override void GameOver() { _currState.Goto_GameOver(); }

        public override void MyWarriorDies()
        {
            base.MyWarriorDies();
            _currState.MyWarriorIsDead();
        }

        /// <summary>
        /// Base bot handling runs first, then the current state decides what to do. Awaiting
        /// schedules a respawn, gameplay checks whether a team is wiped out, and game over does
        /// nothing.
        /// </summary>
        public override void OnBotDeath(int ID, bool directWipe = false)
        {
            base.OnBotDeath(ID, directWipe);
            _currState.OnBotDeath(ID, directWipe);
        }

        // RESPONDS -----------------------------------------
        public override void OnTeamSideSet()
        {

        }

        public override void OnRoomDataChanges(int currRoundCount, int maxRounds, int teamRedWins, int teamBlueWins)
        {

        }

        public override void OnWarriorDestroy(PhotonPlayer player)
        {

        }

        public override void OnWarriorCreated(PhotonPlayer player)
        {
            if (player == PhotonNetwork.player)
            {
                var userData = SingletonEObject<ProfManager>.Instance.DataGameProgress;

                // Takes the first card that matches the equipped slot, or null if none matches.
                var weaponCard = SingletonEMonoBehaviour<FirebaseRDB>.Instance.AllCardsWeapon.Where<UserCard_WEAPONS>((UserCard_WEAPONS card) =>
                {
                    // Matches the card whose ID equals the slot entry at CurrentUsedCardIndex. The
                    // skin is then taken from CurrentSettedSkins by that card's Type.
                    return card.ID == userData.CardWeaponSlot[userData.CurrentUsedCardIndex];
                }).FirstOrDefault<UserCard_WEAPONS>();
                if (weaponCard != null)
                    MyWarrion.InstallWeapon(userData.CurrentSettedSkins[weaponCard.Type],
                                            weaponCard.RarityType,
                                            AmmoType.None);
                // The spawn point is requested for team none, and the Vector2 sum becomes a
                // Vector3 with z = 0, so a point at (3, 5) places the warrior at (3, 6, 0).
                Vector2 spawnPoint = SingletonPhotonPunBehaviour<LevelManager>.Instance.GetRandomSpawnPoint(PunTeams.Team.none);
                MyWarrion.transform.position = spawnPoint + Vector2.up;
            }
        }

        public override void OnBotCreated(int ID)
        {
        }
        // RESPONDS END -----------------------------------------


        // INTERFACES  -----------------------------------------
        IBase_ModeState IStateObject<IBase_ModeState>.CurrentState
        {
            // StateAwaitingPlayers casts the mode to this interface to check whether it is still
            // current when a delayed bot respawn fires.
            get { return _currState; }
            set { _currState = value; }
        }

        IBase_ModeState IStateObject<IBase_ModeState>.PreviousState
        {
            get { return _prevState; }
            set { _prevState = value; }
        }
        // INTERFACES END -----------------------------------------
    }
}
