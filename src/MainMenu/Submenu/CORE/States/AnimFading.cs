/*
 * Base for the opening and closing states. On entry, it queues the state's commands on the owner's
 * command manager, followed last by a command that calls DoneCommandList.
 */
using System.Collections.Generic;
using eSavca.Command;
using eSavca.Observer;
using eSavca.Utils;
using Utils.Command;

namespace MainMenu.Submenu.CORE.States
{
    internal abstract class AnimFading : ABaseSubmenuState
    {
        /// <summary>
        /// The list is kept by reference, and the same command objects are queued again each time
        /// the state is entered.
        /// </summary>
        private readonly List<ABaseCommand> _commands;

        public AnimFading(ASubmenu item, List<ABaseCommand> commands) : base(item)
        {
            _commands = commands;
        }

        protected abstract void DoneCommandList();

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            Utilities.Each<ABaseCommand>(_commands, (command, count) =>
            {
                StateOwner.LinearCommManager.Add(command);
            });

            StateOwner.LinearCommManager.Add(new ActionCommand(() =>
            {
                DoneCommandList();
            }));
        }

        public override void Enabled(Pack data)
        {
        }
    }
}
