using eSavca.Observer.Unity;
using GiveCardChestScene.CommandManager.States;
using System;
using Utils.Command;

#if UNITY_EDITOR
using UnityEngine;
#endif
namespace GiveCardChestScene.CommandManager
{
    public class CommandController : FuncCommand, eSavca.StateMachine.IStateObject<IBase_CommCtrl>
    {
        private IBase_CommCtrl _currState;
        private IBase_CommCtrl _prevState;

        public CommandController(Action actionProcess, EMonoBehaviour observer) 
            : base(() => true)
        {
            var idleState = new Idle(this);
            var actionState = new ActionState(this, actionProcess, observer);

            idleState.AvailableStates = new ABase_CommCtrl[] { actionState };
            actionState.AvailableStates = null;

            _currState = idleState;
            _currState.Enable();
        }


        public IBase_CommCtrl CurrentState
        {
            get { return _currState; }
            set { _currState = value; }
        }

        public IBase_CommCtrl PreviousState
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

        public override bool Execute()
        {
            return _currState.OnExecute();
        }
    }
}
