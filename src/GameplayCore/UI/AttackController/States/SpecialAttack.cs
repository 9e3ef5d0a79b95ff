/*
 * Holding state for a special attack. On entry it subscribes to the special button and reports
 * that the special attack was pressed. When the button's Up arrives, it reports the release and
 * returns to the previous state. Disabled removes the listener.
 */
using eSavca.Observer;

namespace GameplayCore.UI.AttackController.States
{
    class SpecialAttack : ABasicAttackViewState
    {
        public SpecialAttack(UIAttackControllerView item) : base(item)
        {
        }

        public override void Disabled()
        {
            StateOwner.SpecialAttackBtn.RemoveEventListener(SpecAttack_BtnEventHandler);
        }

        public override void Enabled()
        {
            // Listens for Up because the press that entered this state was the button's Down.
            StateOwner.SpecialAttackBtn.AddEventListener(SpecAttack_BtnEventHandler);

            // Sent after subscribing, so the release can be caught even if listeners react at
            // once.
            this.StateOwner.DispatchEvent(new ERespond(DispatchedType.UI_AttackCtrl_SpecialAttack_Pressed));
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        void SpecAttack_BtnEventHandler(object sender, ERespond e)
        {
            switch ((DispatchedType)e.EnumType)
            {
                // Down and Click are ignored here. Only the release ends the special attack.
                case DispatchedType.UI_Btn_Up:
                    {
                        this.StateOwner.DispatchEvent(new ERespond(DispatchedType.UI_AttackCtrl_SpecialAttack_Released));

                        // The cast requires PreviousState to hold an ABasicAttackViewState.
                        this.GotoState((ABasicAttackViewState)this.StateOwner.PreviousState);

                        break;
                    }
            }
        }
    }
}
