/*
 * Base class for the game mode's states. It runs a per-frame timer and gives every room and
 * network hook an empty default that subclasses override. A state sets TimeCount when it is
 * entered, and OnFrameUpdate then moves the count. ViewMessage fires on each new whole second, and
 * TimesUp fires once when a countdown passes zero.
 */
using GameplayCore.UI;
using eSavca.Utils;
using eSavca.StateMachine;
using eSavca.Observer;
using UnityEngine;

namespace GameplayCore.BaseModels.GameMode.States
{
    public abstract class ABaseModeState : ABaseState<ABaseGameMode, ABaseModeState, IBaseModeState>, IBaseModeState
    {
        float _timeCount;
        float _remLastSec;

        bool _countDownMode = true;

        public ABaseModeState(ABaseGameMode item) : base(item) { }

        /// <summary>
        /// A negative value switches the timer to counting up from zero. Zero or more counts down
        /// from that value.
        /// </summary>
        public float TimeCount
        {
            get { return _timeCount; }
            set
            {
                if (value < 0)
                {
                    _timeCount = 0;
                    _countDownMode = false;
                }
                else
                {
                    _timeCount = value;
                    _countDownMode = true;
                }
            }
        }

        public virtual void OnFrameUpdate()
        {
            // After TimesUp the raw count stays below zero, so this guard freezes the timer until
            // TimeCount is set again. That keeps TimesUp to one call per countdown.
            if (TimeCount < 0)
                return;

            _timeCount += Time.deltaTime * (_countDownMode ? -1 : 1);

            if (_timeCount < 0)
            {
                // The floor of a non-negative count can never be -99, so the first second after a
                // restart always reaches ViewMessage.
                _remLastSec = -99;
                TimesUp();
            }
            else
                if (Mathf.Floor(_timeCount) != _remLastSec)
                {
                    _remLastSec = Mathf.Floor(_timeCount);
                    ViewMessage();
                }
        }

        public virtual void OnNewPlayerEnterRoom() { }

        public virtual void OnPlayerLeaveRoom() { }

        public virtual void OnRoundEnd(RoundEndCauseType causeType) { }

        public virtual void RPC_AwaitingPlayer() { }

        public virtual void RPC_Warmup(float timeRemaining){ }

        public virtual void RPC_GameOn(float timeRemaining) { }

        public virtual void RPC_RoundEnd(float timeRemaining, RoundEndCauseType endCause) { }

        public virtual void RPC_GameOver(float timeRemaining) { }

        public virtual void ForceStop(){ }

        protected virtual void ViewMessage()
        {

        }

        protected virtual void TimesUp()
        {

        }
    }
}
