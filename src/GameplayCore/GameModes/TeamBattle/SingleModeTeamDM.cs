/*
 * Runs the single-player team battle mode as a six-state machine, built and linked in Initialize
 * the same way as team deathmatch. Phase callbacks are forwarded to the current state, with the
 * round-end cause passed along, and every frame the current state gets OnFrameUpdate. Whenever a
 * warrior is destroyed or a player disconnects, it counts per side the players whose
 * active-warrior property is 1 and reports the counts to the current state. The gameplay state may
 * then end the round. A team assignment for the local player is also passed to the state, so a
 * warrior can be spawned once a side is known.
 */
using Database;
using Database.PlayerData;
using eSavca.StateMachine;
using eSavca.Utils.Singletons;
using GameplayCore.BaseModels.GameMode;
using GameplayCore.GameModes.TeamBattle.States;
using GameplayCore.Managers;
using GameplayCore.UI.StatisticPanel;
using UnityEngine;
using Utils = eSavca.Utils.Utils;

namespace GameplayCore.GameModes.TeamBattle {
    public class SingleModeTeamDM : ABaseGameMode, IStateObject<IBasicTbState> {
        public override SelectedGameType GameType { get { return SelectedGameType.TeamBattle; } }

        private const float _timeWarmUp = 0;

        private const float _timeEndRoundScreen = 3;
        private const float _timeEndScreen = 10;

        private const int _totalRoundsToWin = 0;

        private IBasicTbState _currState;
        private IBasicTbState _prevState;

        public SingleModeTeamDM() {}
        public override void Initialize() {
            SingletonMonoBehaviour<UIStatsPanel>.Instance.gameObject.SetActive(false);

            var state1  = new Neutral(this);
            var state2  = new TbAwaitingPlayers(this);
            var state3  = new TbWarmup(this);
            var state4  = new TbGameplay(this);
            var state5  = new TbRoundEnd(this);
            var state6  = new TbGameover(this);

            state1.AvailableStates = new ABasicTbState[] {state2, state3, state4, state6};
            state2.AvailableStates = new ABasicTbState[] {state1, state3};
            state3.AvailableStates = new ABasicTbState[] {state1, state2, state4};
            state4.AvailableStates = new ABasicTbState[] {state1, state5};
            state5.AvailableStates = new ABasicTbState[] {state1, state4, state6};
            state6.AvailableStates = new ABasicTbState[] {state1, state3};

            _currState = state1;
            _currState.Enable();

            Init(_timeWarmUp, Settings.RoundSeconds, _timeEndRoundScreen, _timeEndScreen,
                _totalRoundsToWin, true, false);
        }

        public override void DoFrameUpdate() {
            base.DoFrameUpdate();

            // The null check covers frames that run before Initialize has set a state.
            if (_currState != null) {
                _currState.OnFrameUpdate();
            }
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

        public override void RoundEnd(RoundEndCauseType cause) {
            // The cause is forwarded so TbGameplay can hand it to TbRoundEnd.
            _currState.Goto_GameRoundEnd(cause);
        }

        public override void GameOver() {
            _currState.Goto_GameOver();
        }

        #endregion

        /// <summary>
        /// The base handling runs first, then the current state reacts to the death.
        /// </summary>
        public override void MyWarriorDies() {
            base.MyWarriorDies();
            _currState.MyWarriorIsDead();
        }

        /// <summary>
        /// TbAwaitingPlayers uses this to create the warrior once the player has a team.
        /// </summary>
        public override void OnTeamSideSet() {
            if (_currState != null) {
                _currState.OnMyPlayerTeamChanges();
            }
        }

        /// <summary>
        /// A creation changes no count; only a destroy or a disconnect triggers a recount.
        /// </summary>
        public override void OnWarriorCreated(PhotonPlayer player) {}

        public override void OnWarriorDestroy(PhotonPlayer player) {
            CountPlayerTeamSide();
        }

        public override void OnPlayerDisconnected(PhotonPlayer otherPlayer) {
            // The base handling runs before the recount.
            base.OnPlayerDisconnected(otherPlayer);

            CountPlayerTeamSide();
        }

        /// <summary>
        /// Only players whose active-warrior property equals 1 count toward their side, so a player
        /// in the room with no warrior does not keep the side alive; e.g. two blue players, one
        /// with the value 0, give bluePlayers 1.
        /// </summary>
        private void CountPlayerTeamSide() {
            var bluePlayers = 0;
            var redPlayers  = 0;

            // Only Photon players are counted; bots never enter these totals, and players with no
            // team add to neither side.
            foreach (var player in PhotonNetwork.playerList) {
                // The property must be present and hold an int on every player; a missing or
                // non-int value makes the unboxing cast throw.
                var isPlayerReallyHere = (int)player
                                             .CustomProperties[
                                                 Settings.CustomPhotonData[PhotonCustomDataType.Player_HasActiveWarrior]] ==
                                         1;

                if (player.GetTeam() == PunTeams.Team.blue && isPlayerReallyHere) {
                    bluePlayers++;
                }

                if (player.GetTeam() == PunTeams.Team.red && isPlayerReallyHere) {
                    redPlayers++;
                }
            }

            // TbGameplay ends the round when one of these counts is zero.
            if (_currState != null) {
                _currState.OnTeamPlayerCountChange(redPlayers, bluePlayers);
            }
        }

        public override void OnRoomDataChanges(int currRoundCount, int maxRounds, int teamRedWins,
            int teamBlueWins) {}

        #region IStateObject<IBasicTbState> Members

        /// <summary>
        /// Explicit interface members, so the current and previous state are reachable only through
        /// an IStateObject cast.
        /// </summary>
        IBasicTbState IStateObject<IBasicTbState>.CurrentState
        {
            get { return _currState; }
            set { _currState = value; }
        }

        IBasicTbState IStateObject<IBasicTbState>.PreviousState
        {
            get { return _prevState; }
            set { _prevState = value; }
        }

        #endregion
    }
}
