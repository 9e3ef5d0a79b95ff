using eSavca.Observer;
using eSavca.Observer.Unity;
using System;
#if UNITY_EDITOR
using UnityEngine;
using Application = UnityEngine.Debug;
#endif
namespace GiveCardChestScene.CommandManager.States
{
    internal class ActionState : ABase_CommCtrl
    {
        private readonly Action _actionProcess;
        private readonly EMonoBehaviour _observer;
        private bool _flag_endAction;

        public ActionState(CommandController item, Action actionProcess, EMonoBehaviour observer)
            : base(item)
        {
            _actionProcess = actionProcess;
            _observer = observer;
        }
        public override void Disabled()
        {
            _observer.RemoveEventListener(OnEventHandler);
        }

        public override void Enabled()
        {
            _observer.AddEventListener(OnEventHandler);
            _actionProcess();
        }

        public override void Enabled(Pack data)
        {
        }

        public override bool OnExecute()
        {
            return _flag_endAction;
        }

        private void OnEventHandler(object sender, ERespond e)
        {
            switch ((DispatchedType)e.EnumType)
            {
                case DispatchedType.Process_End:
                    _flag_endAction = true;
                    break;
            }
        }
    }

}
