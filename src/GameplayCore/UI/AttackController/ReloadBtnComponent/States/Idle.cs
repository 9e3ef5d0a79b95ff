/*
 * Reload button idle state. Enabling and disabling do nothing, and a reload start switches to
 * Reloading. Frame updates and reload end fall through to the empty base handlers.
 */
using System;
using eSavca.Observer;
using eSavca.StateMachine;
using Object = UnityEngine.Object;

namespace GameplayCore.UI.AttackController.ReloadBtnComponent.States
{
    class Idle : ABasicBtnState
    {
        public Idle(UIReloadBtn item) : base(item)
        {
        }

        #region Overrides of ABaseState<UIReloadBtn,Idle>

        public override void Disabled()
        {

        }

        public override void Enabled()
        {
        }

        public override void Enabled(Pack data)
        {
        }

        #endregion

        public override void OnReloading()
        {
            GotoState<Reloading>();
        }
    }
}
