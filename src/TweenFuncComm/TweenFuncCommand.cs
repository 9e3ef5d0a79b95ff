/*
 * Command that runs one iTween value tween as a small state machine. The constructor builds the
 * cycle Idle → OnAction → OnEnd → Idle, stores the tween settings in the OnAction state, and
 * enables Idle. Each Execute call steps the current state and returns true only when OnEnd is
 * reached after the tween has completed.
 */
using System;
using TweenFuncComm.States;
using UnityEngine;
using eSavca.StateMachine;
using Utils.Command;

namespace TweenFuncComm
{
    public class TweenFuncCommand : FuncCommand, IStateObject<IBaseTweenCommState>
    {
        private IBaseTweenCommState _currState;
        private IBaseTweenCommState _prevState;
        public TweenFuncCommand(GameObject host, Action onStart, Action<float> updateAction, Action completeAction, float from, float to, float time, iTween.EaseType easetype)
            : base(()=>true)
        {
            var idle = new Idle(this);

            var actionData = new eSavca.Observer.Pack
            {
                Parameters = new object[] {host, onStart, updateAction, completeAction, from, to, time, easetype}
            };
            var ac_tr = new OnAction(this, actionData);
            idle.AvailableStates = new ABaseTweenCommState[] { ac_tr };

            var end_tr = new OnEnd(this);
            ac_tr.AvailableStates = new ABaseTweenCommState[] {end_tr};

            end_tr.AvailableStates = new ABaseTweenCommState[] { idle };

            _currState = idle;
            _currState.Enable();
        }

        public IBaseTweenCommState CurrentState
        {
            get { return _currState; }
            set { _currState = value; }
        }

        public IBaseTweenCommState PreviousState
        {
            get { return _prevState; }
            set { _prevState = value; }
        }

        public override bool Execute()
        {
            // _currState is read again after OnExecuteFunc, so IsEnd is asked of whichever state
            // is current after any switch. The first call moves Idle to OnAction and returns
            // false.
            _currState.OnExecuteFunc();
            return _currState.IsEnd();
        }
    }
}
