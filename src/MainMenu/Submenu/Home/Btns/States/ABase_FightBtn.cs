/*
 * Base for fight-button states. OnPress does nothing unless overridden, so only Idle reacts to a
 * press.
 */
using eSavca.Observer;
using eSavca.StateMachine;

namespace MainMenu.Submenu.Home.Btns.States
{
    public abstract class ABase_FightBtn : ABaseState<FightBtn, ABase_FightBtn, IBase_FightBtn>, IBase_FightBtn
    {
        public ABase_FightBtn(FightBtn item) : base(item)
        {
        }

        public virtual void OnPress()
        {
        }
    }
}
