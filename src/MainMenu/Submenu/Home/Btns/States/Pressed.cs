/*
 * Pressed state. On entry it shows the pressed object and dispatches UI_Btn_Down from the button,
 * and it hides the object when left.
 */
using eSavca.Utils.Behaviours;
using eSavca.Observer;

namespace MainMenu.Submenu.Home.Btns.States
{
    class Pressed : ABase_FightBtn
    {
        public Pressed(FightBtn item) : base(item)
        {
            // Hidden at construction, so the pressed look stays off until this state is entered.
            StateOwner.PressedGO.SetActive(false);
        }

        public override void Disabled()
        {
            StateOwner.PressedGO.SetActive(false);
        }

        public override void Enabled()
        {
            StateOwner.PressedGO.SetActive(true);

            StateOwner.DispatchEvent(new ERespond(DispatchedType.UI_Btn_Down));
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }
    }
}
