/*
 * Opening state. Its finish hook does nothing, and a close request switches to Closing. A second
 * open request is ignored, so the opening commands are not queued twice.
 */
using System.Collections.Generic;
using eSavca.Command;
using eSavca.Utils;
using Utils.Command;

namespace MainMenu.Submenu.CORE.States
{
    internal class Opening : AnimFading
    {
        public Opening(ASubmenu item, List<ABaseCommand> commands) : base(item, commands)
        {
		}

        protected override void DoneCommandList()
        {
        }

        public override void DoClose()
        {
            GotoState<Closing>();
        }
    }
}
