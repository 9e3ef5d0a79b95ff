/*
 * Pass-through state. On entry it reports the melee release through the view, then returns
 * straight to the state recorded as previous.
 */
using eSavca.Observer;

namespace GameplayCore.UI.AttackController.States
{
    class MeleeAttack : ABasicAttackViewState
    {
        public MeleeAttack(UIAttackControllerView item) : base(item)
        {
        }

        public override void Disabled()
        {
        
        }

        public override void Enabled()
        {
            this.StateOwner.DispatchEvent(new ERespond(DispatchedType.UI_AttackCtrl_MeleeAttack_Released));

            // The cast requires PreviousState to hold an ABasicAttackViewState.
            this.GotoState((ABasicAttackViewState)this.StateOwner.PreviousState);
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }
    }
}
