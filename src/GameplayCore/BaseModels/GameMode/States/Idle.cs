/*
 * Start-up state of the game mode. When it is entered normally, it asks through a
 * GameMode_UpdateStateRequest to move on to PlayersWaiting. The RPC handlers let a client in Idle
 * jump straight to the state the network reports, passing the remaining time as Parameters[0] for
 * the target's Enabled(Pack).
 */
using eSavca.Observer;
using eSavca.Utils.Singletons;
using GameplayCore.Managers;
using ExitGames.Client.Photon;

namespace GameplayCore.BaseModels.GameMode.States
{
    class Idle : ABaseModeState
    {
        public Idle(ABaseGameMode item) : base(item) { }

        #region States behavior.

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            //Autoswitching to the next state...
            StateOwner.CurrentStateType = GameModeStates.Idle;
            // Unlike the other states' requests, this one passes true as the second argument.
            StateOwner.DispatchEvent(new ERespond((master) => GotoState<PlayersWaiting>(), true, DispatchedType.GameMode_UpdateStateRequest));
        }

        /// <summary>
        /// Entering with data does nothing, not even setting CurrentStateType.
        /// </summary>
        public override void Enabled(Pack data)
        { }

        #endregion States behavior.

        #region Game behavior.

        public override void RPC_AwaitingPlayer()
        {
            GotoState<PlayersWaiting>();
        }

        /// <summary>
        /// Warmup, GameOn and GameOver all read the remaining time from Parameters[0] in
        /// Enabled(Pack).
        /// </summary>
        public override void RPC_Warmup(float timeRemaining)
        {
            GotoState<Warmup>(new Pack() { Parameters = new object[] { timeRemaining } });
        }

        public override void RPC_GameOn(float timeRemaining)
        {
            GotoState<GameOn>(new Pack() { Parameters = new object[] { timeRemaining } });
        }

        public override void RPC_GameOver(float timeRemaining)
        {
            GotoState<GameOver>(new Pack() { Parameters = new object[] { timeRemaining } });
        }

        #endregion Game behavior.
    }
}
