/*
 * Command controller states expose one OnExecute call that returns a bool.
 */
using eSavca.StateMachine;

namespace GiveCardChestScene.CommandManager.States
{
    public interface IBase_CommCtrl : IBaseState
    {
        bool OnExecute();
    }
}
