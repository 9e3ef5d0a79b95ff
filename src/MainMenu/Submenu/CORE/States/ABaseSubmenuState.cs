/*
 * Shared base for submenu states. DoOpen and DoClose do nothing unless a state overrides them, so
 * requests a state does not handle are ignored.
 */
using eSavca.StateMachine;

namespace MainMenu.Submenu.CORE.States
{
    public abstract class ABaseSubmenuState : ABaseState<ASubmenu, ABaseSubmenuState, IBaseSubmenuState>, IBaseSubmenuState
    {
        public ABaseSubmenuState(ASubmenu item) : base(item)
        {
        }

        public virtual void DoOpen()
        { }

        public virtual void DoClose()
        {}
    }
}
