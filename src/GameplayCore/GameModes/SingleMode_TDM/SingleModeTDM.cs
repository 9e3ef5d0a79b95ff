/*
 * Runs the single-player team deathmatch mode as a six-state machine. Initialize builds the
 * Neutral, awaiting, warm-up, gameplay, round-end and game-over states, gives each its set of
 * target states, enables Neutral and passes the timing constants to the base Init. The base mode's
 * phase and death callbacks are forwarded to the current state, which decides whether to move on
 * or respawn. The states reach back through the explicit IStateObject properties to read the
 * current state. When the local player's warrior is created, it is given the equipped weapon card
 * and moved to a random spawn point.
 */
using System;
using System.Linq;
using Bots;
using Database;
using Database.PlayerData;
using eSavca.StateMachine;
using eSavca.Utils.Singletons;
using GameplayCore.BaseModels.GameMode;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.GameModes.SingleMode_TDM.States;
using GameplayCore.Managers;
using GameplayCore.UI.StatisticPanel;
using UnityEngine;
using IBase_ModeState = GameplayCore.GameModes.SingleMode_TDM.States.IBase_ModeState;
using Utils = eSavca.Utils.Utils;

namespace GameplayCore.GameModes.SingleMode_TDM {
    public class SingleModeTDM : ABaseGameMode, IStateObject<IBase_ModeState> {
        private const float _timeWarmUp = 0;

        private const float _timeEndRoundScreen = 0.25f;
        private const float _timeEndScreen = 12;

        private const int _totalRoundsToWin = 0;

        /// <summary>
        /// Initialize must run before any phase or death callback, since those call into this field
        /// with no null check.
        /// </summary>
        private IBase_ModeState _currState;
        private IBase_ModeState _prevState;

        /// <summary>
        /// Seconds before the local warrior or a bot killed without a direct wipe is recreated; the
        /// states read it as StateOwner._TimeReborn.
        /// </summary>
        protected internal float _TimeReborn = 5f;

        public override SelectedGameType GameType { get { return SelectedGameType.SingleMode_TDM; } }


        public override void Initialize() {
            SingletonMonoBehaviour<UIStatsPanel>.Instance.gameObject.SetActive(false);

            var state1  = new Neutral(this);
            var state2  = new DmAwaitingPlayers(this);
            var state3  = new DmWarmup(this);
            var state4  = new DmGameplay(this);
            var state5  = new DmRoundEnd(this);
            var state6  = new DmGameover(this);

            // The GotoState targets in each state class all appear in its array; for example,
            // DmRoundEnd moves to DmGameplay (state4) or DmGameover (state6), and DmGameover only
            // returns to DmWarmup (state3).
            state1.AvailableStates = new ABase_ModeState[] {state2, state3, state4, state6};
            state2.AvailableStates = new ABase_ModeState[] {state1, state3};
            state3.AvailableStates = new ABase_ModeState[] {state1, state2, state4};
            state4.AvailableStates = new ABase_ModeState[] {state1, state5};
            state5.AvailableStates = new ABase_ModeState[] {state1, state4, state6};
            state6.AvailableStates = new ABase_ModeState[] {state1, state3};

            // Neutral is enabled directly rather than through a transition, so _prevState is still
            // null at this point.
            _currState = state1;
            _currState.Enable();

            // The last two flags are false, true, the reverse of what SingleModeTeamDM passes.
            Init(_timeWarmUp, Settings.RoundSeconds, _timeEndRoundScreen, _timeEndScreen,
                _totalRoundsToWin, false, true);
        }


        /// <summary>
        /// Unlike the team battle mode, no per-frame call is passed on to the current state.
        /// </summary>
        public override void DoFrameUpdate() {
            base.DoFrameUpdate();
        }

        #region states transition

        public override void AwaitingPlayers() {
            _currState.Goto_Awaiting();
        }

        public override void Warmup() {
            _currState.Goto_Warmup();
        }

        public override void GameOn() {
            _currState.Goto_GamePlay();
        }

        /// <summary>
        /// The cause is dropped, because the TDM states' round-end transition takes no argument.
        /// </summary>
        public override void RoundEnd(RoundEndCauseType cause) {
            _currState.Goto_GameRoundEnd();
        }

        public override void GameOver() {
            _currState.Goto_GameOver();
        }

        #endregion

        #region warriors methods

        /// <summary>
        /// The base handling runs first, then the current state decides whether to schedule a
        /// respawn.
        /// </summary>
        public override void MyWarriorDies() {
            base.MyWarriorDies();
            _currState.MyWarriorIsDead();
        }

        /// <summary>
        /// ABase_ModeState respawns the bot after _TimeReborn unless directWipe is set; DmRoundEnd
        /// and DmGameover override this to do nothing.
        /// </summary>
        public override void OnBotDeath(int ID, bool directWipe) {
            base.OnBotDeath(ID, directWipe);
            _currState.OnBotDeath(ID, directWipe);
        }

        #endregion


        public override void OnTeamSideSet() {
        }

        public override void OnRoomDataChanges(int currRoundCount, int maxRounds, int teamRedWins,
            int teamBlueWins) {
        }

        public override void OnWarriorDestroy(PhotonPlayer player) {
        }

        public override void OnWarriorCreated(PhotonPlayer player) {
            // Only the local player's warrior is equipped and moved; other players' warriors are
            // left as they are.
            if (player == PhotonNetwork.player) {
                UserData data = ProfManager.Instance.DataGameProgress;
                // Takes the first card that matches the slot ID, or null if none matches.
                UserCard_WEAPONS card = FirebaseRDB.Instance.AllCardsWeapon
                    .Where(card1 => card1.ID == data.CardWeaponSlot[data.CurrentUsedCardIndex]).FirstOrDefault();
                // With no matching card, no weapon is installed and only the spawn move below
                // runs.
                if (card != null) {
                    MyWarrion.InstallWeapon(
                        data.CurrentSettedSkins[card.Type],
                        card.RarityType,
                        AmmoType.None);
                }
                // Spawn points are drawn for Team.none, and the warrior is placed one unit above
                // the chosen point (Vector2.up adds 1 to y).
                var rndSpawn = LevelManager.Instance.GetRandomSpawnPoint(PunTeams.Team.none);
                MyWarrion.transform.position = rndSpawn + Vector2.up;
            }
        }

        public override void OnBotCreated(int ID) {
        }

        #region IStateObject<IBase_ModeState> Members

        /// <summary>
        /// An explicit interface member, reachable only through an IStateObject cast, as in
        /// ABase_ModeState.OnBotDeath, which reads it to check whether a state is still current.
        /// </summary>
        IBase_ModeState IStateObject<IBase_ModeState>.CurrentState
        {
            get { return _currState; }
            set { _currState = value; }
        }

        IBase_ModeState IStateObject<IBase_ModeState>.PreviousState
        {
            get { return _prevState; }
            set { _prevState = value; }
        }

        #endregion
    }
}
