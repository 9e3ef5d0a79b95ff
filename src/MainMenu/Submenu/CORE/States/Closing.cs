/*
 * Closing state. Its finish hook does nothing, an open request switches to Opening, and a second
 * close request is ignored.
 */
using System.Collections.Generic;
using eSavca.Command;

namespace MainMenu.Submenu.CORE.States
{
    internal class Closing : AnimFading
    {
        public Closing(ASubmenu item, List<ABaseCommand> commands) : base(item, commands)
        {
        }

        protected override void DoneCommandList()
        {
        }

        public override void DoOpen()
        {
            GotoState<Opening>();
        }
    }
}
