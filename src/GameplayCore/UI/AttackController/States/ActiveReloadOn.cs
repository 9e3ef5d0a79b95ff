/*
 * Attack-controller state in which reload is offered alongside melee and special attacks. Enabled
 * makes the reload button interactable and subscribes to the melee, special and reload buttons;
 * Disabled detaches all three. A reload click, or SimulateClickReload from the view, moves to
 * Reload. Melee and special handling matches ActiveReloadOff. Unlike ActiveReloadOff, this state
 * does not set melee or special interactability, so they keep what the previous state left.
 */
using eSavca.Observer;
using eSavca.Observer.Unity;

namespace GameplayCore.UI.AttackController.States
{
    class ActiveReloadOn : ABasicAttackViewState
    {
        public ActiveReloadOn(UIAttackControllerView item) : base(item)
        {
        }

        public override void Disabled()
        {
            this.StateOwner.MeleeAttackBtn.GetComponent<UIBtn>().RemoveEventListener(Melee_BtnEventHandler);
            this.StateOwner.SpecialAttackBtn.RemoveEventListener(SpecAttack_BtnEventHandler);
            // The reload listener goes through Unity's onClick, so RemoveListener must get the
            // same OnReloadClick method that Enabled added.
            this.StateOwner.ReloadBtn.Btn.onClick.RemoveListener(OnReloadClick);
        }

        public override void Enabled()
        {
            this.StateOwner.ReloadBtn.Btn.interactable = true;

            this.StateOwner.MeleeAttackBtn.GetComponent<UIBtn>().AddEventListener(Melee_BtnEventHandler);
            this.StateOwner.SpecialAttackBtn.AddEventListener(SpecAttack_BtnEventHandler);
            this.StateOwner.ReloadBtn.Btn.onClick.AddListener(OnReloadClick);
        }
        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        /// <summary>
        /// Reached through UIAttackControllerView.SimulateReloadBtnPress. It returns true so the
        /// caller can tell a reload was started from this state.
        /// </summary>
        public override bool SimulateClickReload()
        {
            OnReloadClick();
            return true;
        }

        #region Other_events
        /// <summary>
        /// Shared by the real button click and the simulated press, so both paths enter Reload the
        /// same way.
        /// </summary>
        private void OnReloadClick()
        {
            GotoState<Reload>();
        }

        #endregion

        #region melee_btn
        private void Melee_BtnEventHandler(object sender, ERespond e)
        {
            switch ((DispatchedType)e.EnumType)
            {
                // Down only reports the press. The move to MeleeAttack waits for Click.
                case DispatchedType.UI_Btn_Down:
                    {
                        this.StateOwner.DispatchEvent(new ERespond(DispatchedType.UI_AttackCtrl_MeleeAttack_Pressed));
                        break;
                    }
                case DispatchedType.UI_Btn_Click:
                    {
                        this.GotoState<MeleeAttack>();
                        break;
                    }
            }
        }
        #endregion
        #region Special_btn
        private void SpecAttack_BtnEventHandler(object sender, ERespond e)
        {
            switch ((DispatchedType)e.EnumType)
            {
                // The special attack starts on press, not on click. SpecialAttack then listens for
                // the Up that ends it.
                case DispatchedType.UI_Btn_Down:
                    {
                        GotoState<SpecialAttack>();
                        break;
                    }
            }
        }
        #endregion
    }
}
