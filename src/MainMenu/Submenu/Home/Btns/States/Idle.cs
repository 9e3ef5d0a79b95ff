/*
 * Unpressed state. It shows the unpressed object while active and hides it when left, and a press
 * moves to Pressed.
 */
using eSavca.Observer;

namespace MainMenu.Submenu.Home.Btns.States
{
    class Idle : ABase_FightBtn
    {
        public Idle(FightBtn item) : base(item)
        {
        }

        public override void Disabled()
        {
            StateOwner.UnPressGO.SetActive(false);
        }

        public override void Enabled()
        {
            StateOwner.UnPressGO.SetActive(true);
        }

        public override void Enabled(Pack data)
        {
        }

        public override void OnPress()
        {
            GotoState<Pressed>();
        }
    }
}
