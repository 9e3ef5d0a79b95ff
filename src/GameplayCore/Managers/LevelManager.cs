/*
 * Scene-level coordinator for a match. On Awake it shows the chosen map, deactivates spawn points,
 * builds the game mode object and its panel from Settings, and listens to the mode's events. It
 * then forwards frame updates and Photon callbacks (room and player property changes, joins,
 * leaves, disconnects) to that mode. The master client holds the mode's state: other clients ask
 * it over RPC, and it broadcasts state type, remaining time and server time so each receiver can
 * subtract network delay.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using PunTeams;
using eSavca.Observer;
using eSavca.Observer.Achiev;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using ExitGames.Client.Photon;
using GameplayCore.BaseModels.GameMode;
using GameplayCore.GameModes.DeathMatch;
using GameplayCore.GameModes.TeamBattle;
using GameplayCore.GameModes.SingleMode_DeathMatch;
using GameplayCore.GameModes.SingleMode_TDM;
using GameplayCore.GameModes.SingleMode_Casual;
using GameplayCore.GameModes.SingleMode_RocketJump;
using GameplayCore.UI.AttackController;
using GameplayCore.UI.GameModePanels;
using GameplayCore.UI.GameModePanels.DM;
using GameplayCore.UI.GameModePanels.TB;


namespace GameplayCore.Managers {
    public class LevelManager : Utils.Singletons.SingletonPhotonPunBehaviour<LevelManager> {

		[SerializeField]
		private UIAttackControllerView _attackCtrlView;
		[SerializeField]
		private GameObject _cameraViewMapObj;
		[SerializeField, Tooltip("Death Match Player&Timer panel")]
		private UIDmTimePlayerView _dmTimePlayerView;
		[SerializeField, Tooltip("Team Battle Player&Timer panel")]
		private UITbTimePlayerView _tbTimePlayerView;
		[SerializeField, Tooltip("Points where your warrior can resurect")]
		private List<SpawnPointData> _spawnPoints;
		[SerializeField]
		private List<MapObjectData> _maps;
		[SerializeField]
		private UI.UINetworkMsg _networkMsg;

		/// <summary>
		/// Set only in Awake; a CurrentGameMode outside the six handled cases leaves it null, while
		/// every later call relies on it being set.
		/// </summary>
		private ABaseGameMode _currentGameMode;
        /// <summary>
        /// Cached answer for IsSingleModeGameMode: 0 not computed yet, 1 single mode, -1 not.
        /// </summary>
        private int _singleModeGame;
        /// <summary>
        /// Seconds until the panel refresh; each player property change or leave restarts it at
        /// 0.25, so a burst of changes gives one UpdateView.
        /// </summary>
        private float _timeDelayViewUpdate;
		private const float _maxTimeNextUpdate = 0.25f;
		//------------ Properties ------------
		public UIAttackControllerView AttackCtrlView {
			get { return _attackCtrlView; }
		}

		public GameObject CameraViewMapObj {
			get { return _cameraViewMapObj; }
		}

		public ABaseGameMode Game {
			get { return _currentGameMode; }
		}

        public bool IsSingleModeGameMode {
            get {
                if( _singleModeGame == 0 ) {
                    // Computed once from the mode's type name, e.g. SingleMode_TDM contains
                    // SingleMode and caches 1; Game must already be set.
                    _singleModeGame = Game.GameType.ToString().Contains("SingleMode") ? 1 : -1;
                }
                return _singleModeGame == 1;
            }
        }
        //-------------------------------------

		private void Awake() {
            PhotonNetwork.BackgroundTimeout = 200f / 1000f;
            //------------------------------
			try {
				// Exceptions here are ignored so Awake still goes on to set up the mode.
				_networkMsg.gameObject.SetActive(false);
			} catch( Exception ) { }
			if( PhotonNetwork.isMasterClient == false ) {
				// A non-master asks the master to run its player-connected handling, passing its
				// own player.
				photonView.RPC("PunRPCCall_LevelController_Force_OPPC", PhotonTargets.MasterClient, PhotonNetwork.player);
			}
			try {
				_attackCtrlView.Init();
			} catch( Exception ) { }
			if( Settings.CurrentMap == MapGame.None ) {
				Settings.CurrentMap = MapGame.Aztec;
			}
			//------------------------------
			_maps.Each((map, mCount) => {
				map.MapObject.SetActive(Settings.CurrentMap == map.MapType);
			});
            _spawnPoints.Each((p, count) => {
                try {
					// A failing spawn point is ignored so the others still get deactivated.
					p.SpawnPoint.Deactivate(false);
				} catch( Exception ) { }
			});

			// Both panels start hidden; the switch turns on only the one its mode uses.
			_dmTimePlayerView.gameObject.SetActive(false);
			_tbTimePlayerView.gameObject.SetActive(false);
			_cameraViewMapObj.SetActive(false);
			switch( Settings.CurrentGameMode ) {
			case SelectedGameType.DeathMatch:
				_dmTimePlayerView.gameObject.SetActive(true);
				_currentGameMode = new GameModeDeathMatch();
				break;
            case SelectedGameType.SingleMode_DeathMatch:
                _dmTimePlayerView.gameObject.SetActive(true);
                _currentGameMode = new SingleModeDeathMatch();
                break;
            case SelectedGameType.SingleMode_TDM:
                _tbTimePlayerView.gameObject.SetActive(true);
                _currentGameMode = new SingleModeTDM();
                break;
            case SelectedGameType.SingleMode_Casual:
                _tbTimePlayerView.gameObject.SetActive(true);
                _currentGameMode = new SingleModeCasual();
                break;
            case SelectedGameType.SingleMode_RockJump:
                _dmTimePlayerView.gameObject.SetActive(true);
                _currentGameMode = new SingleModeRockJump();
                break;
            case SelectedGameType.TeamBattle:
                _tbTimePlayerView.gameObject.SetActive(true);
                // TeamBattle is served by SingleModeTeamDM.
                _currentGameMode = new SingleModeTeamDM();
                break;
            }

			// The listener is added before Initialize so any event raised during initialization
			// reaches OnEventHandler.
			_currentGameMode.AddEventListener(OnEventHandler);
			_currentGameMode.Initialize();
			SingletonMonoBehaviour<UIBaseTimePlayersView>.Instance.UpdateRoundData();
		}

		private void Update() {
			if( _currentGameMode != null ) {
				_currentGameMode.DoFrameUpdate();
			}
			if( _timeDelayViewUpdate > 0f) {
				_timeDelayViewUpdate -= Time.deltaTime;
				// Fires once when the countdown crosses zero, then stays idle until rearmed.
				if( _timeDelayViewUpdate <= 0f) {
					SingletonMonoBehaviour<UIBaseTimePlayersView>.Instance.UpdateView();
				}
			}
		}

		private void OnEventHandler( object sender, ERespond e ) {
			switch( (DispatchedType)e.EnumType ) {
			case DispatchedType.GameMode_UpdateStateRequest:
				// The master answers the mode's request itself through the MethOut callback with
				// true; a client instead asks the master over RPC, only when the event data is
				// true, passing cause byte 0.
				if( PhotonNetwork.isMasterClient ) {
					((Action<object>)e.MethOut)(true);
				} else {
					if( (bool)e.Data == true ) {
						photonView.RPC("PunRPCCall_LevelController_RequestCurrentState", PhotonTargets.MasterClient, (byte)0);
					}
				}
				break;
			case DispatchedType.GameMode_SyncByMaster:
				// The cause defaults to None when the event carries no data; the local call below
				// sends anything only on the master.
				RoundEndCauseType causeRoundEnd = RoundEndCauseType.None;
				if( e.Data != null) {
					causeRoundEnd = (RoundEndCauseType)e.Data;
				}
				PunRPCCall_LevelController_RequestCurrentState((byte)causeRoundEnd);
				break;
			}
		}

		/// <summary>
		/// Picks a random spawn point for the team among those not ignored in the current mode,
		/// tells every client to animate it, and returns its position, or Vector2.zero when none
		/// qualifies.
		/// </summary>
		internal Vector2 GetRandomSpawnPoint( Team teamSide ){
			SelectedGameType currGameMode = Settings.CurrentGameMode;
            List<int> allMatchPoints = new List<int>();
			_spawnPoints.Each((item, count) => {
				if( item.TeamSide == teamSide ) {
					bool isIgnoreMode = false;
					foreach(var ignoreMode in item.IgnoreInModeMode) {
						if( currGameMode == ignoreMode ) {
							isIgnoreMode = true;
						}
					}
                    if (isIgnoreMode == false) {
                        allMatchPoints.Add(count);
					}
				}
            });
            if (allMatchPoints.Count > 0) {
				// Example: points 0 Red, 1 Blue, 2 Red but ignored in this mode; for Red the list
				// is [0], Range(0, 1) gives 0, so point 0 is used.
				int index = allMatchPoints[UnityEngine.Random.Range(0, allMatchPoints.Count)];
                // Only the list index is sent, so every client needs the same spawn point order.
                photonView.RPC("PunRPCCall_LevelController_ActivateSpawnPoint", PhotonTargets.All, index);
				return _spawnPoints[index].SpawnPoint.transform.position;
            } else {
				return Vector2.zero;
			}
		}

		//########## CLIENTS #################
		internal void RpcWarrior_SimulateShoot(int photonWarriorID, float kickBackFire) {
			_currentGameMode.SimulateVisualWarriorShoot(photonWarriorID, kickBackFire);
		}

		[PunRPC]
		public void PunRPCCall_LevelController_RequestCurrentState( byte causeRoundEnd ) {
			// Sends state, remaining seconds, current server time and cause to the other clients;
			// on non-masters nothing happens.
			if( PhotonNetwork.isMasterClient ) {
				photonView.RPC("PunRPCCall_LevelController_GameModeSetState", PhotonTargets.Others, 
					_currentGameMode.CurrentStateType, _currentGameMode.TimeRemaining, (float)PhotonNetwork.time, causeRoundEnd);
			}
		}
		[PunRPC]
		public void PunRPCCall_LevelController_ActivateSpawnPoint( int spawnIndex ) {
			_spawnPoints[spawnIndex].SpawnPoint.LaunchAnimation();
		}
		[PunRPC]
		public void PunRPCCall_LevelController_GameModeSetState( GameModeStates modeState, float remaingSeconds, float timeServer, byte causeRoundEnd ) {
			// Subtracts travel time: 60 s remaining sent at server time 100.0 and received at
			// 100.3 gives 59.7.
			float transitionSeconds = remaingSeconds - ((float)PhotonNetwork.time - timeServer);
			_currentGameMode.RPC_GotoState(modeState, transitionSeconds, (RoundEndCauseType)causeRoundEnd);
		}

		[PunRPC]
		public void PunRPCCall_LevelController_Force_OPPC( PhotonPlayer newPlayer ) {
			OnPhotonPlayerConnected(newPlayer);
		}

		//--------------------------------------
        private void OnPhotonCustomRoomPropertiesChanged( Hashtable propertiesThatChanged ) {
            // Reads the whole current room property set, not just the changed keys; a missing
            // value counts as 0, passed as round, max rounds, red wins, blue wins.
            Hashtable room_props = PhotonNetwork.room.CustomProperties;
            _currentGameMode.OnRoomDataChanges(
                    (int)(room_props[Settings.CustomPhotonData[PhotonCustomDataType.Room_CurrentRoundNumber]] ?? 0),
                    (int)(room_props[Settings.CustomPhotonData[PhotonCustomDataType.Room_MaxRounds]] ?? 0),
                    (int)(room_props[Settings.CustomPhotonData[PhotonCustomDataType.Room_TeamRedWinsCount]] ?? 0),
                    (int)(room_props[Settings.CustomPhotonData[PhotonCustomDataType.Room_TeamBlueWinsCount]] ?? 0)
                );
			SingletonMonoBehaviour<UIBaseTimePlayersView>.Instance.UpdateRoundData();
        }

        private void OnPhotonPlayerPropertiesChanged( object[] playerAndUpdatedProps ) {

            // Payload index 0 is the player, index 1 that player's changed properties.
            PhotonPlayer player = playerAndUpdatedProps[0] as PhotonPlayer;
            Hashtable props = playerAndUpdatedProps[1] as Hashtable;

			foreach( var property in props.ToArray() ) {
				if( property.Key.ToString() == "team" ) {
					// A team change notifies the mode only for the local player.
					if( player == PhotonNetwork.player ) {
						_currentGameMode.OnTeamSideSet();
					}
				}
				if( property.Key.ToString() == Settings.CustomPhotonData[PhotonCustomDataType.Player_HasActiveWarrior] ) {
					// 0 means the warrior was destroyed and 1 created; other values are ignored.
					if( (int)property.Value == 0 ) {
						_currentGameMode.OnWarriorDestroy(player);
					} else if( (int)property.Value == 1 ){
						_currentGameMode.OnWarriorCreated(player);
					}
				}
			}
			_timeDelayViewUpdate = _maxTimeNextUpdate;
        }

        private void OnPhotonPlayerConnected( PhotonPlayer newPlayer ) {
			_currentGameMode.OnPlayerConnected(newPlayer);
        }

        private void OnPhotonPlayerDisconnected( PhotonPlayer otherPlayer ) {
			_currentGameMode.OnPlayerDisconnected(otherPlayer);
			_timeDelayViewUpdate = _maxTimeNextUpdate;
        }

        private void OnMasterClientSwitched( PhotonPlayer newMasterClient ) {

        }

        private void OnDisconnectedFromPhoton() {
            // The disconnect message is shown unless the match already reached GameOver.
            if (_currentGameMode.CurrentStateType != GameModeStates.GameOver) {
				_networkMsg.gameObject.SetActive(true);
                _networkMsg.OnPhotonDisconnect();
            }
        }

        protected virtual void OnPhotonSerializeView( PhotonStream stream, PhotonMessageInfo info ) {
        }

        public void ExitGame() {
			SingletonMonoBehaviour<MySceneLoader>.Instance.LoadScene("Main", SingletonEMonoBehaviour<FirebaseRDB>.Instance.Buyer == 0f);
        }
    }
}
