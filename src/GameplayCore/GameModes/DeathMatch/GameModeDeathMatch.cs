/*
 * Runs the death-match mode as a small state machine. Initialize builds six state objects, sets
 * which states each may move to, makes the neutral state current and passes the mode's timings to
 * Init. The base-class phase calls (AwaitingPlayers, Warmup, GameOn, RoundEnd, GameOver) and
 * MyWarriorDies are forwarded to the current state, so the same call does something different, or
 * nothing, depending on the phase. OnWarriorCreated equips and positions only the local player's
 * warrior.
 */
using System;
using System.Linq;
using Database.PlayerData;
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils;
using eSavca.Utils.Helper;
using eSavca.Utils.Singletons;
using GameplayCore.BaseModels.GameMode;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.GameModes.DeathMatch.States;
using GameplayCore.Managers;
using GameplayCore.UI;
using GameplayCore.UI.StatisticPanel;
using Photon;
using UnityEngine;
using Utils.Singletons;

namespace GameplayCore.GameModes.DeathMatch
{
    public class GameModeDeathMatch : ABaseGameMode, IStateObject<IBasicDmState>
    {
        /// <summary>
        /// Timings passed to Init, in seconds: a 20 s warm-up, a quarter-second end-of-round screen
        /// and a 12 s final screen. The round length comes from Settings.RoundSeconds instead.
        /// </summary>
        private const float _timeWarmUp = 20f;
        private const float _timeEndRoundScreen = .25f;
        private const float _timeEndScreen = 12f;
        /// <summary>
        /// Passed to Init as the rounds-to-win count. It is zero here, while the casual mode passes
        /// 5.
        /// </summary>
        private const int _totalRoundsToWin = 0;
        /// <summary>
        /// _currState receives every forwarded phase call. Both fields are also read and written
        /// through the explicit IStateObject properties at the end of the class.
        /// </summary>
        private IBasicDmState _currState;
        private IBasicDmState _prevState;

        /// <summary>
        /// Respawn delay in seconds. The awaiting, warm-up and gameplay states pass it to
        /// CreateMyWarrior after the local warrior dies.
        /// </summary>
        protected internal float _TimeReborn = 5f;

        public GameModeDeathMatch() { }

        public override SelectedGameType GameType => SelectedGameType.DeathMatch;

        public override void Initialize()
        {
            // ... must be turn off
            SingletonMonoBehaviour<UIStatsPanel>.Instance.gameObject.SetActive(false);

            // STATES
            Neutral neutral = new Neutral(this);
            DmAwaitingPlayers awaitPlayers = new DmAwaitingPlayers(this);
            DmWarmup warmupPlayers = new DmWarmup(this);
            DmGameplay gameplay = new DmGameplay(this);
            DmRoundEnd roundEnd = new DmRoundEnd(this);
            DmGameover gameOver = new DmGameover(this);

            // STATE MACHINE
            neutral.AvailableStates = new ABasicDmState[] { awaitPlayers, warmupPlayers, gameplay, gameOver }; //Все что может выбрать ДЛЯ СЕБЯ
            // With neutral's list above, these arrays form the transition graph: neutral can start
            // any phase except round end, gameplay leads only to round end, and round end returns
            // to gameplay or moves to game over.
            awaitPlayers.AvailableStates = new ABasicDmState[] { neutral, warmupPlayers }; //Все что может выбрать ДЛЯ СЕБЯ
            warmupPlayers.AvailableStates = new ABasicDmState[] { neutral, awaitPlayers, gameplay }; //Все что может выбрать ДЛЯ СЕБЯ
            gameplay.AvailableStates = new ABasicDmState[] { neutral, roundEnd }; //Все что может выбрать ДЛЯ СЕБЯ
            roundEnd.AvailableStates = new ABasicDmState[] { neutral, gameplay, gameOver }; //Все что может выбрать ДЛЯ СЕБЯ
            gameOver.AvailableStates = new ABasicDmState[] { neutral, warmupPlayers }; //Все что может выбрать ДЛЯ СЕБЯ

            // Neutral is made current and enabled before Init runs, so the machine already has a
            // state when the first phase call is forwarded; neutral itself does nothing on enable.
            _currState = neutral;
            _currState.Enable();

            // TIME SETTINGS
            Init(_timeWarmUp, Settings.RoundSeconds, _timeEndRoundScreen, _timeEndScreen, _totalRoundsToWin,
                false, false);
        }

        public override void DoFrameUpdate()
        {
            base.DoFrameUpdate();
        }

        /// <summary>
        /// Each phase call only asks the current state to move. A state that does not override the
        /// matching Goto_ method inherits an empty one, so Warmup while in gameplay is ignored.
        /// </summary>
        public override void AwaitingPlayers() { _currState.Goto_Awaiting(); }
        public override void Warmup() { _currState.Goto_Warmup(); }
        public override void GameOn() { _currState.Goto_GamePlay(); }
        /// <summary>
        /// The cause is dropped here, because the death-match states take no round-end cause.
        /// </summary>
        public override void RoundEnd(RoundEndCauseType cause) { _currState.Goto_GameRoundEnd(); }
        public override void GameOver() { _currState.Goto_GameOver(); }

        /// <summary>
        /// The base handling runs before the current state reacts. Awaiting, warm-up and gameplay
        /// respond with a delayed respawn, while round end and game over do nothing.
        /// </summary>
        public override void MyWarriorDies()
        {
            base.MyWarriorDies();
            _currState.MyWarriorIsDead();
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
            // Only the local player's warrior is equipped and moved; creation events for other
            // players change nothing here.
            if (player == PhotonNetwork.player)
            {
                var userData = SingletonEObject<ProfManager>.Instance.DataGameProgress;

                // The first card matching the equipped slot is used, or null when none matches,
                // which the check below handles.
                var weaponCard = SingletonEMonoBehaviour<FirebaseRDB>.Instance.AllCardsWeapon.Where<UserCard_WEAPONS>((UserCard_WEAPONS card) =>
                {
                    // Compares each card's ID with the slot entry at CurrentUsedCardIndex. The
                    // skin installed below is then looked up in CurrentSettedSkins by the matched
                    // card's Type.
                    return card.ID == userData.CardWeaponSlot[userData.CurrentUsedCardIndex];
                }).FirstOrDefault<UserCard_WEAPONS>();
                if (weaponCard != null)
                    MyWarrion.InstallWeapon(userData.CurrentSettedSkins[weaponCard.Type],
                                            weaponCard.RarityType, 
                                            AmmoType.None);

                // The spawn point is requested for team none. The Vector2 sum converts to a
                // Vector3 with z = 0, so a point at (4, -2) places the warrior at (4, -1, 0).
                Vector2 spawnPoint = SingletonPhotonPunBehaviour<LevelManager>.Instance.GetRandomSpawnPoint(PunTeams.Team.none);
                MyWarrion.transform.position = spawnPoint + Vector2.up;
            }

        }
        // RESPONDS END -----------------------------------------


        // INTERFACES  -----------------------------------------
        IBasicDmState IStateObject<IBasicDmState>.CurrentState
        {
            // Explicit implementation keeps these members off the public surface. Code that casts
            // to IStateObject<IBasicDmState> can read and replace the state that the forwarding
            // methods above use.
            get { return _currState; }
            set { _currState = value; }
        }

        IBasicDmState IStateObject<IBasicDmState>.PreviousState
        {
            get { return _prevState; }
            set { _prevState = value; }
        }
        // INTERFACES END -----------------------------------------
    }
}
