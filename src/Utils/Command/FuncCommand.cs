/*
 * Command whose Execute calls the wrapped delegate on every call and returns its result.
 */
using System;
using eSavca.Command;

namespace Utils.Command
{
    public class FuncCommand : ABaseCommand
    {
        private Func<bool> _func;

        public FuncCommand(Func<bool> func)
        {
            _func = func;
        }

        public override bool Execute()
        {
            return _func();
        }
    }
}
