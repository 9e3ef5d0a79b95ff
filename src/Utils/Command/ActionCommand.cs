/*
 * Command that runs its action on the first Execute call. It then keeps returning false until its
 * lifetime, in seconds, has run out.
 */
using System;
using eSavca.Command;
using UnityEngine;

namespace Utils.Command
{
    public class ActionCommand : ABaseCommand
    {
        private Action _exeAction;
        private float _lifeTime;
        private bool _flag_executed;
        public ActionCommand(Action exeAction)
        {
            _exeAction = exeAction;
        }
        public ActionCommand(Action exeAction, float lifeTime)
        {
            _exeAction = exeAction;
            _lifeTime = lifeTime;
        }

        public override bool Execute()
        {
            if(!_flag_executed)
            {
                _exeAction();
                _flag_executed = true;
            }

            // With no lifetime given, the value is 0 and the first call returns true. With 0.5 s
            // at 60 fps, true comes after about 30 calls.
            if (_lifeTime <= 0f)
                return true;

            _lifeTime -= Time.deltaTime;

            return false;
        }
    }
}
