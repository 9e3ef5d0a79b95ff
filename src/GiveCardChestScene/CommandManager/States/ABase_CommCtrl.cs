/*
 * Base for command states. CommandController.Execute returns their OnExecute result, and the
 * default of false means not yet finished.
 */
using eSavca.StateMachine;

namespace GiveCardChestScene.CommandManager.States
{
    public abstract class ABase_CommCtrl : ABaseState<CommandController, ABase_CommCtrl, IBase_CommCtrl>, IBase_CommCtrl
    {
        public ABase_CommCtrl(CommandController item)
            : base(item)
        { }

        public virtual bool OnExecute()
        {
            return false;
        }
    }

}
