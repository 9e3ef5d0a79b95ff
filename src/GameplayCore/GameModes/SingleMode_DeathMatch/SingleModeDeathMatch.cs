/*
 * Runs the single-player deathmatch mode as a state machine. Initialize puts the local player on
 * no team, hides the stats panel, builds six state objects, records which states each one lists as
 * reachable, starts in Neutral and only then calls Init with this mode's timings. After that,
 * every lifecycle callback is forwarded to whichever state is current, so a state that does not
 * override the matching method ignores it. When the local warrior is created, it gets the equipped
 * weapon card and a random spawn point.
 */
using GameplayCore;
using GameplayCore.BaseModels.GameMode;
using GameplayCore.GameModes.SingleMode_DeathMatch.States;
using GameplayCore.Managers;
using GameplayCore.UI.StatisticPanel;
using System.Linq;
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils.Singletons;
using UnityEngine;

namespace GameplayCore.GameModes.SingleMode_DeathMatch
{
    public class SingleModeDeathMatch : ABaseGameMode, IStateObject<IBase_ModeState>
    {
        private const float _timeWarmUp = 0f;
        private const float _timeEndRoundScreen = 0.25f;
        private const float _timeEndScreen = 12f;
        private const int _totalRoundsToWin = 0;

        private IBase_ModeState _currState;
        private IBase_ModeState _prevState;

        //-player respawn time
        protected internal float _TimeReborn = 5f;

        public override SelectedGameType GameType => SelectedGameType.SingleMode_DeathMatch;

        public override void Initialize()
        {

            PhotonNetwork.player.SetTeam(PunTeams.Team.none);

            SingletonMonoBehaviour<UIStatsPanel>.Instance.gameObject.SetActive(false);


            Neutral st_neutral = new Neutral(this);
            DmAwaitingPlayers st_awaiting = new DmAwaitingPlayers(this);
            DmWarmup st_warmup = new DmWarmup(this);
            DmGameplay st_gameplay = new DmGameplay(this);
            DmRoundEnd st_roundend = new DmRoundEnd(this);
            DmGameover st_gameover = new DmGameover(this);

            st_neutral.AvailableStates = new ABase_ModeState[] { st_awaiting, st_warmup, st_gameplay, st_gameover };
            st_awaiting.AvailableStates = new ABase_ModeState[] { st_neutral, st_warmup };
            st_warmup.AvailableStates = new ABase_ModeState[] { st_neutral, st_awaiting, st_gameplay };
            st_gameplay.AvailableStates = new ABase_ModeState[] { st_neutral, st_roundend };
            st_roundend.AvailableStates = new ABase_ModeState[] { st_neutral, st_gameplay, st_gameover };
            st_gameover.AvailableStates = new ABase_ModeState[] { st_neutral, st_warmup };


            // The current state is set to Neutral and enabled before Init is called, so _currState
            // is already in place when Init runs.
            _currState = st_neutral;
            _currState.Enable();


            Init(_timeWarmUp, Settings.RoundSeconds, _timeEndRoundScreen, _timeEndScreen, _totalRoundsToWin, false, true);
        }

        public override void DoFrameUpdate()
        {
            base.DoFrameUpdate();
        }

        public override void AwaitingPlayers()
        {
            _currState.Goto_Awaiting();
        }

        public override void Warmup()
        {
            _currState.Goto_Warmup();
        }

        public override void GameOn()
        {
            _currState.Goto_GamePlay();
        }

        public override void RoundEnd(RoundEndCauseType cause)
        {
            // Only DmGameplay overrides Goto_GameRoundEnd, so a round end in any other state does
            // nothing.
            _currState.Goto_GameRoundEnd();
        }

        public override void GameOver()
        {
            _currState.Goto_GameOver();
        }

        public override void MyWarriorDies()
        {
            // The base handling runs first, and the current state then decides whether and when to
            // recreate the warrior.
            base.MyWarriorDies();
            _currState.MyWarriorIsDead();
        }

        public override void OnBotDeath(int ID, bool directWipe)
        {
            base.OnBotDeath(ID, directWipe);
            // The base handling runs first, and the state may then schedule a respawn; DmRoundEnd
            // and DmGameover suppress this by overriding OnBotDeath with no-ops.
            _currState.OnBotDeath(ID, directWipe);
        }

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
            //-my warriers
            if (player == PhotonNetwork.player)
            {
                var usredData = eSavca.Utils.Singletons.SingletonEObject<Database.PlayerData.ProfManager>.Instance.DataGameProgress;
                // Takes the first card that matches the equipped slot, or null if none matches.
                var curWeapn = eSavca.Utils.Singletons.SingletonEMonoBehaviour<FirebaseRDB>.Instance.AllCardsWeapon.Where(card => card.ID == usredData.CardWeaponSlot[usredData.CurrentUsedCardIndex]).FirstOrDefault();
                // With no matching card, no weapon is installed; otherwise the skin comes from
                // CurrentSettedSkins indexed by the card's type.
                if(curWeapn != null)
                    MyWarrion.InstallWeapon(usredData.CurrentSettedSkins[curWeapn.Type], curWeapn.RarityType, AmmoType.None);

                Vector2 spPoint = Utils.Singletons.SingletonPhotonPunBehaviour<LevelManager>.Instance.GetRandomSpawnPoint(PunTeams.Team.none);

                // The warrior is raised one unit above the chosen spawn point, e.g. a point at (4,
                // 2) puts it at (4, 3).
                MyWarrion.transform.position = spPoint + Vector2.up;
            }
        }

        public override void OnBotCreated(int ID)
        {
            var botPlayer = Bots.BotManager.GetPlayerWithID(ID);
            // Bots are put on no team, the same team Initialize gives the local player.
            Bots.BotTeams.SetTeam(botPlayer, PunTeams.Team.none);
        }

        #region interface implementation (for BaseGameMode state machine)

        /// <summary>
        /// The explicit implementation lets the shared state machine read and replace the current
        /// and previous state. ABase_ModeState.OnBotDeath also reads CurrentState through this
        /// interface.
        /// </summary>
        IBase_ModeState IStateObject<IBase_ModeState>.CurrentState { get => _currState; set => _currState = value; }
        IBase_ModeState IStateObject<IBase_ModeState>.PreviousState { get => _prevState; set => _prevState = value; }

        #endregion
    }
}
