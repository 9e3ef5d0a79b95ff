/*
 * Runs the single-player rocket-jump mode with the same forward-to-current-state machine as
 * deathmatch. The local warrior here always gets a bazooka with JumpRocket ammo and the jetpack
 * off, melee and special attack controls are disabled, and ForceStopRound is called once the
 * warrior touches a special object. While the warrior is alive, its ground checker feeds
 * OnEventHandler, which parents the warrior to a moving ground object on landing and detaches it
 * on leaving. That subscription is added on each creation of the local warrior and removed on its
 * death.
 */
using GameplayCore;
using GameplayCore.BaseModels.GameMode;
using GameplayCore.GameModes.SingleMode_RocketJump.States;
using GameplayCore.Managers;
using GameplayCore.SpecificModels.Other;
using GameplayCore.UI.StatisticPanel;
using eSavca.StateMachine;
using eSavca.Observer;
using UnityEngine;
using Utils.Singletons;

namespace GameplayCore.GameModes.SingleMode_RocketJump
{
    public class SingleModeRockJump : ABaseGameMode, IStateObject<IBase_ModeState>
    {
        private const float _timeWarmUp = 0f;
        private const float _timeEndRoundScreen = 0.25f;
        private const float _timeEndScreen = 12f;
        private const int _totalRoundsToWin = 0;

        private IBase_ModeState _currState;
        private IBase_ModeState _prevState;

        //-player respawn time
        protected internal float _TimeReborn = 3f;

        public override SelectedGameType GameType => SelectedGameType.SingleMode_RockJump;

        public override void Initialize()
        {

            PhotonNetwork.player.SetTeam(PunTeams.Team.none);

            eSavca.Utils.Singletons.SingletonMonoBehaviour<UIStatsPanel>.Instance.gameObject.SetActive(false);

            //-disable special weapon's controls&information
            SingletonPhotonPunBehaviour<LevelManager>.Instance.AttackCtrlView.Disable_meleeAttack();
            SingletonPhotonPunBehaviour<LevelManager>.Instance.AttackCtrlView.Disable_specialAttack();

            Neutral st_neutral = new Neutral(this);
            RjAwaitingPlayers st_awaiting = new RjAwaitingPlayers(this);
            RjWarmup st_warmup = new RjWarmup(this);
            RjGameplay st_gameplay = new RjGameplay(this);
            RjRoundEnd st_roundend = new RjRoundEnd(this);
            RjGameover st_gameover = new RjGameover(this);

            st_neutral.AvailableStates = new ABase_ModeState[] { st_awaiting, st_warmup, st_gameplay, st_gameover };
            st_awaiting.AvailableStates = new ABase_ModeState[] { st_neutral, st_warmup };
            st_warmup.AvailableStates = new ABase_ModeState[] { st_neutral, st_awaiting, st_gameplay };
            st_gameplay.AvailableStates = new ABase_ModeState[] { st_neutral, st_roundend };
            st_roundend.AvailableStates = new ABase_ModeState[] { st_neutral, st_gameplay, st_gameover };
            st_gameover.AvailableStates = new ABase_ModeState[] { st_neutral, st_warmup };


            // Neutral is current and enabled before Init is called.
            _currState = st_neutral;
            _currState.Enable();


            // The second argument is -1, where the other timing values come from this class's
            // constants.
            Init(_timeWarmUp, -1, _timeEndRoundScreen, _timeEndScreen, _totalRoundsToWin, false, true);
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
            // Only a state overriding Goto_GameRoundEnd reacts; Neutral, RjAwaitingPlayers and
            // RjGameover keep the empty default.
            _currState.Goto_GameRoundEnd();
        }

        public override void GameOver()
        {
            _currState.Goto_GameOver();
        }

        public override void MyWarriorDies()
        {
            // The handler is detached from the dying warrior's GroundChecker before the base
            // handling and the state's respawn logic run. The null check skips this when no
            // warrior exists.
            if (MyWarrion != null)
            {
                MyWarrion.GroundChecker.RemoveEventListener(OnEventHandler);
            }
            base.MyWarriorDies();
            _currState.MyWarriorIsDead();
        }

        public override void OnBotDeath(int ID, bool directWipe)
        {
            base.OnBotDeath(ID, directWipe);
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
                MyWarrion.InstallWeapon(WeaponSkinsType.BAZOOKA_default, WeaponRariryType.Simply, AmmoType.JumpRocket);
                MyWarrion.JetPack.UseJetPack = false;

                Vector2 spPoint = SingletonPhotonPunBehaviour<LevelManager>.Instance.GetRandomSpawnPoint(PunTeams.Team.none);

                // The warrior is placed one unit above a random team-less spawn point, e.g. (0, 5)
                // becomes (0, 6).
                MyWarrion.transform.position = spPoint + Vector2.up;

                // This pairs with the removal in MyWarriorDies; a new subscription is made for
                // each created warrior.
                MyWarrion.GroundChecker.AddEventListener(OnEventHandler);
            }
        }

        public override void OnBotCreated(int ID)
        {
            var botPlayer = Bots.BotManager.GetPlayerWithID(ID);
            Bots.BotTeams.SetTeam(botPlayer, PunTeams.Team.none);
        }

        internal protected void OnGameEnd()
        {
            // Reached from OnEventHandlerExtends when the warrior touches a special object.
            ForceStopRound();
        }

        protected override void OnEventHandlerExtends(object sender, ERespond e)
        {
            // Any event type other than MyWarrior_OnTouchSpecialObject is ignored here.
            switch ((DispatchedType)e.EnumType)
            {
                case DispatchedType.MyWarrior_OnTouchSpecialObject:
                    OnGameEnd();
                    break;
            }
        }

        private void OnEventHandler(object sender, ERespond e)
        {
            switch ((DispatchedType)e.EnumType)
            {
                case DispatchedType.Checkers_OnGroundTriggerEnter:
                    GroundObject gobj_enter = e.Data as GroundObject;

                    // Data that is not a GroundObject, or a ground that is not moving, leaves the
                    // parent unchanged.
                    if (gobj_enter != null && gobj_enter.IsMoving)
                    {
                        // As a child transform, the warrior moves along with the platform while it
                        // stands on it.
                        MyWarrion.transform.SetParent(gobj_enter.transform);
                    }
                    break;

                case DispatchedType.Checkers_OnGroundTriggerExit:
                    GroundObject gobj_exit = e.Data as GroundObject;

                    if (gobj_exit != null && gobj_exit.IsMoving)
                    {
                        // Leaving re-parents the warrior to the platform's root transform, not to
                        // the scene root. If the platform is itself a root, that root is the
                        // platform and the warrior stays its child.
                        MyWarrion.transform.SetParent(gobj_exit.transform.root);
                    }
                    break;
            }
        }

        #region interface implementation (for BaseGameMode state machine)

        /// <summary>
        /// The explicit implementation is used by the shared state machine and by
        /// ABase_ModeState.OnBotDeath to check the current state.
        /// </summary>
        IBase_ModeState IStateObject<IBase_ModeState>.CurrentState { get => _currState; set => _currState = value; }
        IBase_ModeState IStateObject<IBase_ModeState>.PreviousState { get => _prevState; set => _prevState = value; }

        #endregion
    }
}
