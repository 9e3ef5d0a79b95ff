/*
 * Runs the shared match flow for a networked 2D combat mode: Init builds a chain of states (idle,
 * waiting for players, warmup, play, round end, game over), DoFrameUpdate ticks the current one,
 * and RPC_GotoState lets a client move to the state the room is broadcasting. Kills, assists,
 * deaths and score live in Photon custom properties of players and bots, written by the master
 * client only, while every client also updates its own local statistics in OnCriminal. The local
 * warrior is spawned by a per-frame countdown, remote warriors arrive through AddRpcWarrior and
 * bots through CreateBot. Each new warrior has its collisions with the others switched off and
 * gets an ally or enemy map marker, and warriors report death and removal back through
 * OnEventHandler.
 */
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using GameplayCore.BaseModels.GameMode.States;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.Managers;
using GameplayCore.UI;
using GameplayCore.UI.WarriorKillerData;
using GameplayCore.UI.WeaponSelection;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GameplayCore.BaseModels.GameMode
{
    /// <summary>
    /// Base class that provide core functional to all game modes
    /// For implement your own game mode you should extend this class
    /// </summary>
    public abstract class ABaseGameMode : EObject, IStateObject<IBaseModeState>
    {
        /// <summary>
        /// Warriors owned by other clients, in the order they were added; AddRpcWarrior appends and
        /// OnPlayerDisconnected or RemoveRpcPlayer take entries out.
        /// </summary>
        private List<ABasePlayer> _rpcPlayers = new List<ABasePlayer>();

        /// <summary>
        /// One Pack per live bot warrior with Parameters laid out as [bot ID passed to CreateBot,
        /// ABasePlayer]; GetBotPlayerByID and OnBotWipe_Proccessing depend on this layout.
        /// </summary>
        private List<Pack> _botPlayers = new List<Pack>();

        /// <summary>
        /// Warrior owned by this client; set by CreateNewPlayer and read to disable collisions with
        /// later bots and remote warriors.
        /// </summary>
        private ABasePlayer _myWarrior;

        /// <summary>
        /// Seconds left before the local warrior is spawned; a negative value means no spawn is
        /// pending, which DoFrameUpdate checks before counting down.
        /// </summary>
        private float _timeForNextMyWarriorCreation;

        /// <summary>
        /// When true, the master puts every player (itself included) on the red or blue team as
        /// they arrive, via AssignTeam.
        /// </summary>
        private bool _assignTeam;
        /// <summary>
        /// Set by Init; when true bots are filled in and their stats are reset alongside real
        /// players.
        /// </summary>
        private bool _singleMode;

        /// <summary>
        /// State that receives frame updates, round-end requests and RPC transitions; it stays null
        /// until Init runs.
        /// </summary>
        private IBaseModeState _currState;

        private IBaseModeState _prevState;


        #region Properties and Accessers

        /// <summary>
        /// Current game mode state
        /// </summary>
        public GameModeStates CurrentStateType
        {
            get;
            // The setter is open to derived classes and to the state objects in this assembly,
            // which record the active state type here.
            protected internal set;
        }

        /// <summary>
        /// Use this property to identificate your game type
        /// by default will return DeathMatch game
        /// </summary>
        public virtual SelectedGameType GameType
        {
            // Derived modes override this; Init sends the value to the room properties and uses it
            // to decide whether bots are split into teams.
            get { return SelectedGameType.DeathMatch; }
        }

        /// <summary>
        /// Current game mode state time remaining
        /// </summary>
        public float TimeRemaining
        {
            // Reads the active state's counter, so it is only usable after Init has assigned a
            // state.
            get { return _currState.TimeCount; }
        }

        /// <summary>
        /// my warrior
        /// </summary>
        public ABasePlayer MyWarrion
        {
            get { return _myWarrior; }
        }

        /// <summary>
        /// RPC players
        /// </summary>
        public List<ABasePlayer> RpcPlayers
        {
            get { return _rpcPlayers; }
        }
        /// <summary>
        /// Bot players
        /// </summary>
        public List<Pack> BotPlayers
        {
            get { return _botPlayers; }
        }

        /// <summary>
        /// Singleplayer mode
        /// </summary>
        protected internal bool SingleMode
        {
            get
            {
                return _singleMode;
            }
        }

        /// <summary>
        /// Passed to the killer panel when the local warrior dies; derived modes override it to
        /// change whether respawn happens at once.
        /// </summary>
        protected virtual bool ResurectAfterDieInstant
        {
            get
            {
                return true;
            }
        }
        public IBaseModeState CurrentState
        {
            get
            {
                return _currState;
            }

            set
            {
                _currState = value;
            }
        }

        public IBaseModeState PreviousState
        {
            get
            {
                return _prevState;
            }

            set
            {
                _prevState = value;
            }
        }
        #endregion



        #region Abstract hooks

        /// <summary>
        /// The hooks below are called by the state objects as the match moves between states; each
        /// game mode supplies its own behaviour.
        /// </summary>
        public abstract void Initialize();

        public abstract void AwaitingPlayers();

        public abstract void Warmup();

        public abstract void GameOn();

        public abstract void RoundEnd(RoundEndCauseType cause);

        public abstract void GameOver();

        public abstract void OnTeamSideSet();

        public abstract void OnWarriorDestroy(PhotonPlayer player);

        public abstract void OnWarriorCreated(PhotonPlayer player);

        /// <summary>
        /// Receives the round counter and the team win counts kept in the room properties.
        /// </summary>
        public abstract void OnRoomDataChanges(int currRoundCount, int maxRounds, int teamRedWins, int teamBlueWins);

        #endregion



        #region Inits

        

        protected ABaseGameMode()
        {
         
        }


        /// <summary>
        /// Create a game mode initial values
        /// </summary>
        /// <param name="timeForWarmUp">seconds which last warmup state</param>
        /// <param name="timeForLevel">seconds which last game on state</param>
        /// <param name="timeRoundEnd">seconds which last round end state</param>
        /// <param name="timeEndScreen">seconds which last game over state</param>
        /// <param name="totalRounds">how many rounds we should play</param>
        /// <param name="assignTeam">assign players to team or each player plays as a individual</param>
        /// <param name="singleMode">singleplayer mode</param>
        protected void Init(float timeForWarmUp, float timeForLevel, float timeRoundEnd, float timeEndScreen, int totalRounds, bool assignTeam = false, bool singleMode = false)
        {
            _assignTeam = assignTeam;
            _singleMode = singleMode;

            // A single mode plays against Settings.TotalBots bots; the team modes put them on red and blue.
            if (singleMode)
            {
                // The second argument is true only for the two team-based single modes, so other
                // single modes fill bots without red and blue sides.
                Bots.BotRoster.Fill(Settings.TotalBots, GameType == SelectedGameType.SingleMode_TDM || GameType == SelectedGameType.SingleMode_Casual);
            }

            // The master clears its own counters and the round/win counters, then publishes the
            // round limit and the mode type as room properties.
            if (PhotonNetwork.isMasterClient)
            {
                ResetPlayerData(PhotonNetwork.player);
                ResetRoomData();


                ExitGames.Client.Photon.Hashtable roomPropsValues = new ExitGames.Client.Photon.Hashtable
                {
                    { Settings.CustomPhotonData[PhotonCustomDataType.Room_MaxRounds],      totalRounds },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Room_GameMode],       GameType }
                };

                PhotonNetwork.room.SetCustomProperties(roomPropsValues);
                PhotonNetwork.room.SendRoomState(true);


                if (_assignTeam)
                {
                    // The master is the first player, so it gets a team here; later players get
                    // one in OnPlayerConnected.
                    AssignTeam(PhotonNetwork.player);
                }
            }

            // Each state gets a back reference to this mode and its duration in seconds; Idle and
            // PlayersWaiting take no duration.
            var idleState = new Idle(this);
            var playersWaiting = new PlayersWaiting(this);
            var wareupState = new Warmup(this, timeForWarmUp);
            var levelState = new GameOn(this, timeForLevel);
            var roundEndState = new RoundEnd(this, timeRoundEnd);
            var gameOverState = new GameOver(this, timeEndScreen);

            // AvailableStates lists where each state may move next: play can only go to round end
            // (or idle), round end loops back to play for the next round or ends in game over, and
            // game over has no successor.
            idleState.AvailableStates = new ABaseModeState[] { playersWaiting, wareupState, levelState, gameOverState };
            playersWaiting.AvailableStates = new ABaseModeState[] { idleState, wareupState, levelState };
            wareupState.AvailableStates = new ABaseModeState[] { idleState,  playersWaiting, levelState };
            levelState.AvailableStates = new ABaseModeState[] { idleState, roundEndState};
            roundEndState.AvailableStates = new ABaseModeState[] { idleState, levelState, gameOverState };
            gameOverState.AvailableStates = null;

            // Idle is the entry state and is enabled immediately, so the transitions above start
            // from it.
            _currState = idleState;
            _currState.Enable();
        }


        /// <summary>
        /// Lets a derived mode cut the active state short; what that means is up to the state.
        /// </summary>
        protected void ForceStopRound()
        {
            _currState.ForceStop();
        }

        /// <summary>
        /// Execute when new event occured from internal core
        /// Use this hook if you want to do certain actions depend on certain events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">Dispatched event data info</param>
        protected virtual void OnEventHandlerExtends(object sender, ERespond e)
        {
            
        }

        /// <summary>
        /// Sets the round number and both team win counts back to zero; non-master clients do
        /// nothing.
        /// </summary>
        public void ResetRoomData()
        {
            if (PhotonNetwork.isMasterClient)
            {
                ExitGames.Client.Photon.Hashtable roomPropsValues = new ExitGames.Client.Photon.Hashtable
                {
                    { Settings.CustomPhotonData[PhotonCustomDataType.Room_CurrentRoundNumber],   0 },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Room_TeamRedWinsCount],     0 },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Room_TeamBlueWinsCount],    0 }
                };

                PhotonNetwork.room.SetCustomProperties(roomPropsValues);
            }
        }

        /// <summary>
        /// Reset players informations
        /// </summary>
        public void ResetPlayerData()
        {
            if (PhotonNetwork.isMasterClient)
            {
                ResetRoomData();

                var playerList = PhotonNetwork.playerList;
                foreach (var item in playerList)
                {
                    ResetData(item);
                }
            }

            // Bot counters are reset through the bot's own property store and BotScoreExtensions,
            // since bots are not Photon players.
            if (_singleMode)
            {
                var bots = Bots.BotManager.playerList;
                bots.Each((bot, count) => 
                {
                    ExitGames.Client.Photon.Hashtable roomPropsValues = new ExitGames.Client.Photon.Hashtable
                    {
                        { Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalKills],      0 },
                        { Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalAssists],      0 },
                        { Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalDeaths],      0 }
                    };

                    bot.SetCustomProperties(roomPropsValues);
                    Bots.BotScoreExtensions.SetScore(bot, 0);
                });
            }
        }

        /// <summary>
        /// Reset player information
        /// </summary>
        /// <param name="player">PhotonPlayer</param>
        public void ResetPlayerData(PhotonPlayer player)
        {
            if (PhotonNetwork.isMasterClient)
            {
                ResetData(player);
            }
        }

        private void ResetData(PhotonPlayer player)
        {
            if (PhotonNetwork.isMasterClient)
            {
                ExitGames.Client.Photon.Hashtable roomPropsValues = new ExitGames.Client.Photon.Hashtable
                {
                    { Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalKills],      0 },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalAssists],      0 },
                    { Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalDeaths],      0 }
                };

                player.SetCustomProperties(roomPropsValues);
                player.SetScore(0);
            }
        }

        /// <summary>
        /// Counts red and blue members among the players in the room and puts the player on the
        /// smaller side, red winning ties: red 2 and blue 2 gives red, red 3 and blue 2 gives blue.
        /// </summary>
        private void AssignTeam(PhotonPlayer player)
        {
            int teamRedCount = 0;
            int teamBlueCount = 0;

            var playerInRoom = PhotonNetwork.playerList;
            foreach (var item in playerInRoom)
            {
                var team = item.GetTeam();
                if (team == PunTeams.Team.blue)
                {
                    teamBlueCount++;
                }

                if (team == PunTeams.Team.red)
                {
                    teamRedCount++;
                }
            }

            if (teamRedCount <= teamBlueCount)
            {
                player.SetTeam(PunTeams.Team.red);
            }
            else
            {
                player.SetTeam(PunTeams.Team.blue);
            }
        }

        /// <summary>
        /// Replays the shot visual on every remote warrior whose MyPhotonID matches; the loop does
        /// not stop at the first match.
        /// </summary>
        internal void SimulateVisualWarriorShoot(int photonWarriorID, float kickBackFire)
        {
            _rpcPlayers.Each((item, count) =>
            {
                if (item.MyPhotonID == photonWarriorID)
                {
                    item.SimulateShootWeapon(kickBackFire);
                }
            });
        }

        /// <summary>
        /// Overridable hooks; CreateBot calls OnBotCreated with the bot's ID after the bot is fully
        /// set up.
        /// </summary>
        public virtual void OnBotCreated(int ID)
        {

        }

        public virtual void OnBotDestroy(int ID)
        {

        }


        /// <summary>
        /// Hook that executes on every game frame
        /// </summary>
        public virtual void DoFrameUpdate()
        {
            // The null check covers frames that run before Init has built the states.
            if (_currState != null)
            {
                _currState.OnFrameUpdate();
            }

            // A negative countdown means nothing is pending, so the spawn logic below is skipped.
            if (_timeForNextMyWarriorCreation < 0)
                return;

            _timeForNextMyWarriorCreation -= Time.deltaTime;

            // The on-screen countdown stays blank until 3.5 seconds or less remain, then shows the
            // rounded seconds: 3.2 left shows "3", 1.7 left shows "2".
            if (_timeForNextMyWarriorCreation > 3.5f)
            {
                TimingInfo.Instance.DelayWarriorCreation = string.Empty;
            }
            else
            {
                TimingInfo.Instance.DelayWarriorCreation = Math.Round(_timeForNextMyWarriorCreation).ToString();
            }

            // Spawning waits for a live Photon connection because the warrior is a networked
            // object.
            if (_timeForNextMyWarriorCreation <= 0 && PhotonNetwork.connected)
            {
                CreateMyWarrior();
            }
        }

        /// <summary>
        /// Only arms the countdown; the warrior is created later by DoFrameUpdate, so that method
        /// must keep being called every frame.
        /// </summary>
        public void CreateMyWarrior(float timeDelay)
        {
            _timeForNextMyWarriorCreation = timeDelay;
        }

        /// <summary>
        /// Spawns the local warrior at once and clears any countdown text.
        /// </summary>
        public void CreateMyWarrior()
        {
            TimingInfo.Instance.DelayWarriorCreation = string.Empty;
            CreateNewPlayer();
        }




        /// <summary>
        /// Spawns a warrior for the bot with this ID unless the match is over or the bot's
        /// HasActiveWarrior flag is already 1, which stops a second warrior for the same bot. A
        /// missing flag counts as 0.
        /// </summary>
        public void CreateBot(int ID)
        {
            if (_currState is GameOver) return;

            var myPlayer = Bots.BotManager.GetPlayerWithID(ID);

            object check = myPlayer.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_HasActiveWarrior]];
            int hasWarriorActive = (int)(check ?? 0);


            if (hasWarriorActive == 1)
            {
                return;
            }


            // The join message is shown only the first time a bot enters; the flag is then set to
            // 1 together with HasActiveWarrior.
            if ((int)myPlayer.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Bot_AlreadyInGame]] == 0)
            {
                KillingInfo.Instance.ShowMsg("player " + myPlayer.NickName + " join game", 2.5f);
            }


            var myProps = new ExitGames.Client.Photon.Hashtable
            {
                {Settings.CustomPhotonData[PhotonCustomDataType.Bot_AlreadyInGame], 1 },
                {Settings.CustomPhotonData[PhotonCustomDataType.Player_HasActiveWarrior], 1 }
            };

            myPlayer.SetCustomProperties(myProps);



            // The second ID given to the bot warrior is its team code, -101 for blue and -100 for
            // red, the same codes ChangePlayerFacade gives team members; a bot without a team
            // keeps its own ID.
            int botID = myPlayer.ID;
            if (Bots.BotTeams.GetTeam(myPlayer) == PunTeams.Team.blue)
            {
                botID = -101;
            }

            if (Bots.BotTeams.GetTeam(myPlayer) == PunTeams.Team.red)
            {
                botID = -100;
            }

            var customData = Bots.BotManager.GetPlayerWithID(ID).CustomProperties;
            var botPlayer = (ABasePlayer)eSavca.Utils.Singletons.SingletonObject<Factory.ObjectsFactory>.Instance.CreateObject(WarriorType.Bull);
            botPlayer.InitializeAsBot(myPlayer.ID, botID, myPlayer.NickName, (int)customData[Settings.CustomPhotonData[PhotonCustomDataType.Bot_level]]);
            botPlayer.gameObject.name = myPlayer.NickName;
            botPlayer.AddEventListener(OnEventHandler);



            // Disables collisions between the new bot and every existing bot and the local
            // warrior, so warriors pass through each other.
            _botPlayers.Each((item, count) =>
            {
                if ((ABasePlayer)item.Parameters[1] != null)
                {
                    Physics2D.IgnoreCollision(botPlayer.Coll2D, ((ABasePlayer)item.Parameters[1]).Coll2D);
                }
            });


            if (_myWarrior != null)
            {
                Physics2D.IgnoreCollision(botPlayer.Coll2D, _myWarrior.Coll2D);
            }



            // Stored as [ID, warrior] so later lookups and removal can match on the ID passed in.
            _botPlayers.Add(new Pack { Parameters = new object[] { ID, botPlayer } });


            // Bots spawn at a spawn point picked with no team preference, raised one unit.
            Vector2 randPosition = Utils.Singletons.SingletonPhotonPunBehaviour<LevelManager>.Instance.GetRandomSpawnPoint(PunTeams.Team.none);


            var weaponType = WeaponType.None;
            botPlayer.transform.position = randPosition + Vector2.up;

            // The bot's four weapon slots are read from its custom properties as skin, rarity and
            // an int value; one slot is chosen at random (Random.Range with ints excludes the
            // upper bound, so indices 0 to 3).
            List<Pack> botWeapons = new List<Pack>();
            botWeapons.Add(new Pack { Parameters = new object[] { (WeaponSkinsType)customData[Settings.CustomPhotonData[PhotonCustomDataType.Bot_WT_s1]],
                (WeaponRariryType)customData[Settings.CustomPhotonData[PhotonCustomDataType.Bot_WR_s1]], (int)customData[Settings.CustomPhotonData[PhotonCustomDataType.Bot_WL_s1]] } });
            botWeapons.Add(new Pack { Parameters = new object[] { (WeaponSkinsType)customData[Settings.CustomPhotonData[PhotonCustomDataType.Bot_WT_s2]],
                (WeaponRariryType)customData[Settings.CustomPhotonData[PhotonCustomDataType.Bot_WR_s2]], (int)customData[Settings.CustomPhotonData[PhotonCustomDataType.Bot_WL_s2]] } });
            botWeapons.Add(new Pack { Parameters = new object[] { (WeaponSkinsType)customData[Settings.CustomPhotonData[PhotonCustomDataType.Bot_WT_s3]],
                (WeaponRariryType)customData[Settings.CustomPhotonData[PhotonCustomDataType.Bot_WR_s3]], (int)customData[Settings.CustomPhotonData[PhotonCustomDataType.Bot_WL_s3]] } });
            botWeapons.Add(new Pack { Parameters = new object[] { (WeaponSkinsType)customData[Settings.CustomPhotonData[PhotonCustomDataType.Bot_WT_s4]],
                (WeaponRariryType)customData[Settings.CustomPhotonData[PhotonCustomDataType.Bot_WR_s4]], (int)customData[Settings.CustomPhotonData[PhotonCustomDataType.Bot_WL_s4]] } });


            int rand = UnityEngine.Random.Range(0, botWeapons.Count);

            botPlayer.InstallBotWeapon((WeaponSkinsType)botWeapons[rand].Parameters[0], (WeaponRariryType)botWeapons[rand].Parameters[1], (int)botWeapons[rand].Parameters[2]);

            // The weapon type derived from the chosen skin and the bot level drive the
            // BotBehaviour component added next.
            weaponType = Database.Utils.DataUtils.GetWeaponType((WeaponSkinsType)botWeapons[rand].Parameters[0]);

           

            var bfr = botPlayer.gameObject.AddComponent<Bots.Behaviour.BotBehaviour>();
            
            bfr.Init(weaponType, botPlayer, (int)customData[Settings.CustomPhotonData[PhotonCustomDataType.Bot_level]]);
         

            OnBotCreated(myPlayer.ID);

            ChangePlayerFacade(botPlayer);
        }

        /// <summary>
        /// Returns the warrior stored under the first Pack whose ID matches, or null if no live bot
        /// has that ID.
        /// </summary>
        public ABasePlayer GetBotPlayerByID(int ID)
        {
            for (int i = 0; i < _botPlayers.Count; i++)
            {
                if ((int)_botPlayers[i].Parameters[0] == ID)
                {
                    return (ABasePlayer)_botPlayers[i].Parameters[1];
                }
            }
            return null;
        }

        /// <summary>
        /// Clears the bot's HasActiveWarrior flag so a later CreateBot call for the same ID is
        /// allowed; directWipe is not read here and is there for overrides.
        /// </summary>
        public virtual void OnBotDeath(int ID, bool directWipe = false)
        {
            var myPlayer = Bots.BotManager.GetPlayerWithID(ID);

            var myProps = new ExitGames.Client.Photon.Hashtable
            {
                {Settings.CustomPhotonData[PhotonCustomDataType.Player_HasActiveWarrior], 0 },
            };

            myPlayer.SetCustomProperties(myProps);
        }

        /// <summary>
        /// interupts the creation of a user warrior object
        /// </summary>
        public void AbortMyWarriorCreation()
        {
            _timeForNextMyWarriorCreation = -1;
            TimingInfo.Instance.DelayWarriorCreation = string.Empty;
        }

        /// <summary>
        /// Raises round end procedure with the given cause
        /// </summary>
        public void DoRoundEnd(RoundEndCauseType causeType)
        {
            // The active state decides how to handle the request.
            _currState.OnRoundEnd(causeType);
        }

        /// <summary>
        /// Handles one kill reported by IDs of killer, assistant and victim, which may belong to
        /// players or bots. Every client resolves names and levels for the kill feed; only the
        /// master increments the stored counters and score; during play each client also records
        /// its own statistics.
        /// </summary>
        public virtual void OnCriminal(int killerId, int assistanceId, int victimId)
        {
            var killerNick = string.Empty;
            int killerLevel = 0;

            var assistanceNick = string.Empty;
            int assistanceLevel = 0;

            var victimNick = string.Empty;
            int victimLevel = 0;


            var playerInRoom = PhotonNetwork.playerList;
            var bots = Bots.BotManager.playerList;

            // Players and bots go into one list tagged with an isBot flag so a single loop can
            // match the three IDs against both kinds.
            var tempHelper = new List<Pack>();
            foreach (var item in playerInRoom)
            {
                tempHelper.Add(new Pack { Parameters = new object[] { false, item } });
            }

            foreach (var item in bots)
            {
                tempHelper.Add(new Pack { Parameters = new object[] { true, item } });
            }

            foreach (var item in tempHelper)
            {
                Bots.BotPlayer bot = null;
                PhotonPlayer player = null;

                bool isBot = (bool)item.Parameters[0];

                if (isBot)
                {
                    bot = (Bots.BotPlayer)item.Parameters[1];
                }
                else
                {
                    player = (PhotonPlayer)item.Parameters[1];
                }

                var playerProps = isBot ? bot.CustomProperties : player.CustomProperties;

                //Collect info for score
                if (isBot && bot.ID == killerId || !isBot && player.ID == killerId)
                {
                    killerNick = isBot ? bot.NickName : player.NickName;
                    killerLevel = isBot ? (int)bot.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Bot_level]] : (int)player.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_Level]];

                    if (PhotonNetwork.isMasterClient)
                    {
                        // Counters are read, incremented and written back through custom
                        // properties; a kill adds Settings.Score_ForKill, and the score popup
                        // appears only when the local player is the killer.
                        int totalKill = (int)playerProps[Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalKills]];
                        totalKill++;

                        ExitGames.Client.Photon.Hashtable roomPropsValues = new ExitGames.Client.Photon.Hashtable
                        {
                            { Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalKills],      totalKill }
                        };

                        if (isBot)
                        {
                            bot.SetCustomProperties(roomPropsValues);
                            Bots.BotScoreExtensions.AddScore(bot, Settings.Score_ForKill);
                        }
                        else
                        {
                            player.SetCustomProperties(roomPropsValues);
                            player.AddScore(Settings.Score_ForKill);

                            if (player.ID == PhotonNetwork.player.ID)
                            {
                                UI.StatisticPanel.UIComboPanel.Instance.ShowScore(Settings.Score_ForKill);
                            }
                        }
                    }
                }

                if (isBot && bot.ID == assistanceId || !isBot && player.ID == assistanceId)
                {
                    assistanceNick = isBot ? bot.NickName : player.NickName;
                    assistanceLevel = isBot ? (int)bot.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Bot_level]] : (int)player.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_Level]];

                    // When killer and assistant are the same ID, no assist is counted and the kill
                    // feed gets an empty assistant name.
                    if (PhotonNetwork.isMasterClient && killerId != assistanceId)
                    {
                        int totalAssists = (int)playerProps[Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalAssists]];
                        totalAssists++;

                        ExitGames.Client.Photon.Hashtable roomPropsValues = new ExitGames.Client.Photon.Hashtable
                        {
                            { Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalAssists],      totalAssists }
                        };

                        if (isBot)
                        {
                            bot.SetCustomProperties(roomPropsValues);
                            Bots.BotScoreExtensions.AddScore(bot, Settings.Score_ForAssist);
                        }
                        else
                        {
                            player.SetCustomProperties(roomPropsValues);
                            player.AddScore(Settings.Score_ForAssist);

                            if (player.ID == PhotonNetwork.player.ID)
                            {
                                UI.StatisticPanel.UIComboPanel.Instance.ShowScore(Settings.Score_ForAssist);
                            }
                        }
                    }
                }


                if (isBot && bot.ID == victimId || !isBot && player.ID == victimId)
                {
                    victimNick = isBot ? bot.NickName : player.NickName;
                    victimLevel = isBot ? (int)bot.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Bot_level]] : (int)player.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_Level]];


                    if (PhotonNetwork.isMasterClient)
                    {
                        int totalDeaths = (int)playerProps[Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalDeaths]];
                        totalDeaths++;

                        ExitGames.Client.Photon.Hashtable roomPropsValues = new ExitGames.Client.Photon.Hashtable
                        {
                            { Settings.CustomPhotonData[PhotonCustomDataType.Player_TotalDeaths],      totalDeaths }
                        };

                        if (isBot)
                        {
                            bot.SetCustomProperties(roomPropsValues);
                        }
                        else
                        {
                            player.SetCustomProperties(roomPropsValues);
                        }
                    }
                }
            }

            KillingInfo.Instance.OnKillData(killerNick, victimNick, killerId == assistanceId ? string.Empty : assistanceNick);

            if (_currState is GameOn)
            {
                // The inner key for the statistics below is the local player's Player_Level value,
                // stored in victimXP.
                int victimXP = (int)PhotonNetwork.player.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_Level]];

                var rdbData = SingletonEMonoBehaviour<FirebaseRDB>.Instance;
                var dataGameProgress = Database.PlayerData.ProfManager.Instance.DataGameProgress;


                // Levels are shifted by one before use as keys and as input to
                // GetXpGoldByKillLevel: a victim at stored level 4 is recorded under 5.
                victimLevel += 1;
                killerLevel += 1;

                // A kill by the local player adds one to Kills[victimLevel][victimXP], creating
                // the inner or outer entry at 1 when missing, and awards the XP and gold for that
                // level.
                if (killerId == PhotonNetwork.player.ID)
                {
                    if (rdbData.Kills.ContainsKey(victimLevel))
                    {
                        if (rdbData.Kills[victimLevel].ContainsKey(victimXP))
                        {
                            rdbData.Kills[victimLevel][victimXP]++;
                        }
                        else
                        {
                            rdbData.Kills[victimLevel].Add(victimXP, 1);
                        }
                    }
                    else
                    {
                        rdbData.Kills.Add(victimLevel, new Dictionary<int, int> { { victimXP, 1 } });
                    }

                        
                    dataGameProgress.XP_byLevel += (int)Database.Utils.DataUtils.GetXpGoldByKillLevel(victimLevel).Parameters[0];
                    dataGameProgress.GOLD_byLevel += (int)Database.Utils.DataUtils.GetXpGoldByKillLevel(victimLevel).Parameters[1];
                }  
                else if (assistanceId == PhotonNetwork.player.ID)
                {
                    if (rdbData.Assists.ContainsKey(victimLevel))
                    {
                        if (rdbData.Assists[victimLevel].ContainsKey(victimXP))
                        {
                            rdbData.Assists[victimLevel][victimXP]++;
                        }
                        else
                        {
                            rdbData.Assists[victimLevel].Add(victimXP, 1);
                        }
                    }
                    else
                    {
                        rdbData.Assists.Add(victimLevel, new Dictionary<int, int> { { victimXP, 1 } });
                    }

                    // An assist earns a third of the kill reward, rounded down: 100 XP gives 33.
                    dataGameProgress.XP_byLevel    += Mathf.FloorToInt((int)Database.Utils.DataUtils.GetXpGoldByKillLevel(victimLevel).Parameters[0] / 3.0f);
                    dataGameProgress.GOLD_byLevel  += Mathf.FloorToInt((int)Database.Utils.DataUtils.GetXpGoldByKillLevel(victimLevel).Parameters[1] / 3.0f);
                }


                // A death of the local player is counted under the killer's shifted level.
                if(victimId == PhotonNetwork.player.ID)
                {
                    if (rdbData.Deaths.ContainsKey(killerLevel))
                    {
                        if (rdbData.Deaths[killerLevel].ContainsKey(victimXP))
                        {
                            rdbData.Deaths[killerLevel][victimXP]++;
                        }
                        else
                        {
                            rdbData.Deaths[killerLevel].Add(victimXP, 1);
                        }
                    }
                    else
                    {
                        rdbData.Deaths.Add(killerLevel, new Dictionary<int, int> { { victimXP, 1 } });
                    }
                }
                
                var dataGameProg = Database.PlayerData.ProfManager.Instance.DataGameProgress;

                // Per-opponent tallies keyed by the other side's ID, kept only while a local
                // warrior exists and matched against its photon owner ID.
                if (MyWarrion != null)
                {
                    if (victimId == MyWarrion.photonView.ownerId)
                    {
                        if (!dataGameProg.DeathsStatistic.ContainsKey(killerId))
                        {
                            dataGameProg.DeathsStatistic.Add(killerId, 0);
                        }

                        dataGameProg.DeathsStatistic[killerId]++;
                    }

                    if (killerId == MyWarrion.photonView.ownerId)
                    {
                        if (!dataGameProg.KillStatistic.ContainsKey(victimId))
                        {
                            dataGameProg.KillStatistic.Add(victimId, 0);
                        }

                        dataGameProg.KillStatistic[victimId]++;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the local player's HasActiveWarrior flag once its warrior has been wiped.
        /// </summary>
        public virtual void MyWarriorDies()
        {
            var myPlayer = PhotonNetwork.player;

            var myProps = new ExitGames.Client.Photon.Hashtable
            {
                {Settings.CustomPhotonData[PhotonCustomDataType.Player_HasActiveWarrior], 0 }
            };

            myPlayer.SetCustomProperties(myProps);
        }

        /// <summary>
        /// Names the remote warrior after its owner, disables its collisions with all known remote
        /// warriors and the local one, and tells the local warrior about it before giving it a map
        /// marker.
        /// </summary>
        public virtual void AddRpcWarrior(ABasePlayer warrior)
        {
            warrior.gameObject.name = warrior.photonView.owner.NickName;

            _rpcPlayers.Each((warriorRPC, count) => 
            {
                Physics2D.IgnoreCollision(warriorRPC.Coll2D, warrior.Coll2D);
            });

            _rpcPlayers.Add(warrior);

            if (_myWarrior != null)
            {
                Physics2D.IgnoreCollision(_myWarrior.Coll2D, warrior.Coll2D, true);
                _myWarrior.OnNewRPCWarrior(warrior);
            }    
            
            ChangePlayerFacade(warrior);
        }

        public virtual void RemoveRpcPlayer(ABasePlayer player)
        {
            try
            {
                _rpcPlayers.Remove(player);
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Only the master resets the newcomer, assigns a team and lets the state react, for
        /// example by broadcasting the current state.
        /// </summary>
        public virtual void OnPlayerConnected(PhotonPlayer newPlayer)
        {
            if (PhotonNetwork.isMasterClient)
            {
                ResetPlayerData(newPlayer);

                if (_assignTeam)
                {
                    AssignTeam(newPlayer);
                }

                _currState.OnNewPlayerEnterRoom();
            }
        }

        public virtual void OnPlayerDisconnected(PhotonPlayer otherPlayer)
        {
            // Every client removes the first remote warrior whose FamilyID equals the leaving
            // player's ID; only the master tells the state.
            for (int i = 0; i < _rpcPlayers.Count; i++)
            {
                if (_rpcPlayers[i].FamilyID == otherPlayer.ID)
                {
                    _rpcPlayers.RemoveAt(i);
                    break;
                }
            }

            if (PhotonNetwork.isMasterClient)
            {
                _currState.OnPlayerLeaveRoom();
            }
        }
        #endregion




        #region Private methods
        /// <summary>
        /// Creates the local warrior at the level derived from the stored user XP, marks the player
        /// as having an active warrior, and points the camera at it.
        /// </summary>
        private void CreateNewPlayer()
        {
            _myWarrior = (ABasePlayer)SingletonObject<Factory.ObjectsFactory>.Instance.CreateObject(WarriorType.Bull);
            _myWarrior.Initialize(Database.Utils.DataUtils.GetLevelDataByXP(SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserXP).LevelNumber);
            _myWarrior.gameObject.name = _myWarrior.photonView.owner.NickName;

            _myWarrior.AddEventListener(OnEventHandler);

            var myProps = new ExitGames.Client.Photon.Hashtable
            {
                {Settings.CustomPhotonData[PhotonCustomDataType.Player_HasActiveWarrior], 1 }
            };

            PhotonNetwork.player.SetCustomProperties(myProps);

            //Dismiss all active tweens on camera!!!!
            iTween.Stop(Camera.main.gameObject);
            Camera.main.orthographicSize = 35;

            Camera.main.GetComponent<Utils.SomeHeplers.FollowTarget>().AddTarget(_myWarrior.CenterObj.transform);

            // The local warrior ignores collisions with all remote warriors and bots and is told
            // about each remote one, mirroring what AddRpcWarrior and CreateBot do for later
            // arrivals.
            _rpcPlayers.Each((item, count) =>
            {
                if (item != null)
                {
                    Physics2D.IgnoreCollision(_myWarrior.Coll2D, item.Coll2D);
                    _myWarrior.OnNewRPCWarrior(item);
                }
            });

            _botPlayers.Each((item, count) =>
            {
                if ((ABasePlayer)item.Parameters[1] != null)
                {
                    Physics2D.IgnoreCollision(_myWarrior.Coll2D, ((ABasePlayer)item.Parameters[1]).Coll2D);
                }
            });

            ChangePlayerFacade(_myWarrior);

            UIKillerPanel.Instance.Hide();
            UIWeaponSelector.Instance.Hide();
            UIControls.Instance.ShowAll();
        }

        /// <summary>
        /// Gives the warrior its team family code (-101 blue, -100 red) and an ally or enemy
        /// marker. With no local team, only the local player's own warrior is an ally; otherwise
        /// allies share the local team.
        /// </summary>
        private void ChangePlayerFacade(ABasePlayer warrior)
        {
            var myTeam = PhotonNetwork.player.GetTeam();
            var playerInRoom = PhotonNetwork.playerList;
            foreach (var item in playerInRoom)
            {
                if (item.ID == warrior.MyPhotonID)
                {
                    var otherPlayerTeam = item.GetTeam();

                    if (otherPlayerTeam == PunTeams.Team.blue)
                    {
                        warrior.ChangeFamilyID(-101);
                    }

                    if (otherPlayerTeam == PunTeams.Team.red)
                    {
                        warrior.ChangeFamilyID(-100);
                    }


                    if (myTeam == PunTeams.Team.none)
                    {
                        if (item.ID == PhotonNetwork.player.ID)
                        {
                            SetViewPointToWarrior(warrior, "Others/PlayerViewMapComponents/Ally");
                        }
                        else
                        {
                            SetViewPointToWarrior(warrior, "Others/PlayerViewMapComponents/Enemy");
                        }
                    }
                    else if (item.GetTeam() == myTeam)
                    {
                        SetViewPointToWarrior(warrior, "Others/PlayerViewMapComponents/Ally");
                    }
                    else
                    {
                        SetViewPointToWarrior(warrior, "Others/PlayerViewMapComponents/Enemy");
                    }
                }
            }

            // Bots are checked against the bot manager's teams; a bot sharing the local team
            // counts as ally only when that team is not none.
            if (warrior.IsBotObject)
            {
                var myPlayer = Bots.BotManager.GetPlayerWithID(warrior.MyPhotonID);

                var botTeam = Bots.BotTeams.GetTeam(myPlayer);

                if (botTeam == myTeam)
                {
                    SetViewPointToWarrior(warrior, myTeam == PunTeams.Team.none? "Others/PlayerViewMapComponents/Enemy" : "Others/PlayerViewMapComponents/Ally");
                }
                else
                {
                    SetViewPointToWarrior(warrior, "Others/PlayerViewMapComponents/Enemy");
                }
            }

        }

        /// <summary>
        /// Loads the marker prefab from Resources and attaches it to the warrior's center at zero
        /// local offset, so it follows the warrior.
        /// </summary>
        private void SetViewPointToWarrior(ABasePlayer warrior, string resPathViewPoint)
        {
            var viewMapComponent = SingletonObject<Factory.ObjectsFactory>.Instance.GetGameObjectFromResources(resPathViewPoint);
            viewMapComponent.transform.SetParent(warrior.CenterObj.transform);

            viewMapComponent.transform.localPosition = Vector3.zero;
        }


        private void OnEventHandler(object sender, ERespond e)
        {
            // The extension hook runs first, so derived modes see every event before the built-in
            // handling.
            OnEventHandlerExtends(sender, e);


            switch ((DispatchedType)(e).EnumType)
            {
                case DispatchedType.MyWarrior_OnDeath:
                    UIControls.Instance.HideAll();


                    // The death payload is a Pack of [killer ID, gun skin, rarity, int value]; the
                    // killer is looked up among players and bots to fill the killer panel with
                    // avatar, name and level.
                    Pack dynamicAnswer = (Pack)e.Data;

                    int killerId = (int)dynamicAnswer.Parameters[0];
                    WeaponSkinsType killerGun = (WeaponSkinsType)dynamicAnswer.Parameters[1];


                    var playerInRoom = PhotonNetwork.playerList;
                    var bots = Bots.BotManager.playerList;

                    var tempHelper = new List<Pack>();
                    foreach (var item in playerInRoom)
                    {
                        tempHelper.Add(new Pack { Parameters = new object[] { item.ID, (int)item.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_AvatarID]],
                            item.NickName, (int)item.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_Level]] } });
                    }
                    foreach (var item in bots)
                    {
                        tempHelper.Add(new Pack { Parameters = new object[] { item.ID, (int)item.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Player_AvatarID]],
                            item.NickName, (int)item.CustomProperties[Settings.CustomPhotonData[PhotonCustomDataType.Bot_level]] } });
                    }


                    foreach (var item in tempHelper)
                    {
                        if ((int)item.Parameters[0] == killerId)
                        {
                            UIKillerPanel.Instance.PopulateData(SingletonObject<Factory.ObjectsFactory>.Instance.SPRITE_GetAvatar((int)item.Parameters[1]),
                                SingletonObject<Factory.ObjectsFactory>.Instance.SPRITE_GetGun(killerGun), (WeaponRariryType)dynamicAnswer.Parameters[2], (int)dynamicAnswer.Parameters[3],
                                (string)item.Parameters[2], (int)item.Parameters[0], (int)item.Parameters[3], ResurectAfterDieInstant);
                        }
                    }


                    
                    break;
                case DispatchedType.MyWarrior_OnWipe:
                    ((ABasePlayer)sender).RemoveEventListener(OnEventHandler);
                    MyWarriorDies();
                    break;
                case DispatchedType.Bot_OnDeath:
                    break;
                case DispatchedType.Bot_OnWipe:
                    // Bot wipe events carry the bot ID as data; a direct wipe passes true to
                    // OnBotDeath.
                    OnBotWipe_Proccessing((ABasePlayer)sender, (int)e.Data);
                    break;
                case DispatchedType.Bot_OnDirectWipe:
                    OnBotWipe_Proccessing((ABasePlayer)sender, (int)e.Data, true);
                    break;
            }
        }


        /// <summary>
        /// Unsubscribes from the bot, drops its first matching Pack, then calls OnBotDeath so the
        /// bot's active-warrior flag is cleared.
        /// </summary>
        private void OnBotWipe_Proccessing(ABasePlayer botPlayer, int botID, bool directWipe = false)
        {
            botPlayer.RemoveEventListener(OnEventHandler);

            for (int i = 0; i < _botPlayers.Count; i++)
            {
                if ((int)_botPlayers[i].Parameters[0] == botID)
                {
                    _botPlayers.RemoveAt(i);
                    break;
                }
            }

            OnBotDeath(botID, directWipe);
        }

        /// <summary>
        /// Move current game mode game to state at specified server time
        /// We use this for restore desire state in case of siutation when some one join room, so you should use ourself states for broadcast to all peers
        /// </summary>
        /// <param name="modeState"></param>
        /// <param name="remaingSeconds"></param>
        /// <param name="causeRoundEnd"></param>
        public virtual void RPC_GotoState(GameModeStates modeState, float remaingSeconds, RoundEndCauseType causeRoundEnd)
        {
            // The current state performs the move, so the transition rules it holds apply; values
            // without a case are ignored.
            switch (modeState)
            {
                case GameModeStates.AwaitingPlayers:
                    _currState.RPC_AwaitingPlayer();
                    break;
                case GameModeStates.GameOn:
                    _currState.RPC_GameOn(remaingSeconds);
                    break;
                case GameModeStates.RoundEnd:
                    _currState.RPC_RoundEnd(remaingSeconds, causeRoundEnd);
                    break;
                case GameModeStates.GameOver:
                    _currState.RPC_GameOver(remaingSeconds);
                    break;
                case GameModeStates.Warmup:
                    _currState.RPC_Warmup(remaingSeconds);
                    break;
            }
        }
        #endregion
    }
}
