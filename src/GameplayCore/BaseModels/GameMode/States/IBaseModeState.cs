/*
 * Game mode states: a TimeCount, frame and player join/leave hooks, round end by cause, a forced
 * stop, and one RPC_ call per phase, most carrying the time remaining.
 */
using eSavca.StateMachine;

namespace GameplayCore.BaseModels.GameMode.States
{
    public interface IBaseModeState : IBaseState
    {
        float TimeCount { get; }
        void OnFrameUpdate();
        void OnNewPlayerEnterRoom();
        void OnPlayerLeaveRoom();
        void OnRoundEnd(RoundEndCauseType causeType);
        void RPC_AwaitingPlayer();
        void RPC_Warmup(float timeRemaining);
        void RPC_GameOn(float timeRemaining);
        void RPC_RoundEnd(float timeRemaining, RoundEndCauseType endCause);
        void RPC_GameOver(float timeRemaining);
        void ForceStop();
    }
}
