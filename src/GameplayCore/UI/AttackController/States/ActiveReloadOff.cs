/*
 * Attack-controller state in which melee and special attacks are live and the reload button is
 * locked. Enabled makes the melee and special buttons interactable, disables reload and subscribes
 * both button handlers; Disabled removes the same handlers. DoCanReload moves to ActiveReloadOn. A
 * melee Down reports the press through the view, and a melee Click enters MeleeAttack. A special
 * Down enters SpecialAttack.
 */
using eSavca.Observer;

namespace GameplayCore.UI.AttackController.States
{
    class ActiveReloadOff : ABasicAttackViewState
    {
        public ActiveReloadOff(UIAttackControllerView item) : base(item)
        {
        }

        /// <summary>
        /// Removes exactly the handlers Enabled added, so this state's listeners do not stay
        /// attached after the machine leaves it.
        /// </summary>
        public override void Disabled()
        {
            this.StateOwner.MeleeAttackBtn.GetComponent<UIBtn>().RemoveEventListener(Melee_BtnEventHandler);
            this.StateOwner.SpecialAttackBtn.RemoveEventListener(SpecAttack_BtnEventHandler);
        }

        public override void Enabled()
        {
            //reload btn interactieve - false 
            this.StateOwner.MeleeAttackBtn.interactable = true;
            this.StateOwner.SpecialAttackBtn.Btn.interactable = true;
            // Reload stays locked here. It becomes interactable only in ActiveReloadOn, which is
            // reached through DoCanReload.
            this.StateOwner.ReloadBtn.Btn.interactable = false;

            this.StateOwner.MeleeAttackBtn.GetComponent<UIBtn>().AddEventListener(Melee_BtnEventHandler);
            this.StateOwner.SpecialAttackBtn.AddEventListener(SpecAttack_BtnEventHandler);
        }
        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        /// <summary>
        /// Reached through UIAttackControllerView.OnCanReload while this state is current.
        /// </summary>
        public override void DoCanReload()
        {
            GotoState<ActiveReloadOn>();
        }

        #region Melee_btn
        void Melee_BtnEventHandler(object sender, ERespond e)
        {
            // Down and Click are handled separately. Down only tells the view's listeners the
            // press began. Click, a full press and release, enters MeleeAttack, which reports the
            // release and returns to the previous state.
            switch ((DispatchedType)e.EnumType)
            {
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
        #region Specal_btn
        void SpecAttack_BtnEventHandler(object sender, ERespond e)
        {
            // Only Down is handled here. The release (Up) is caught by SpecialAttack's own
            // listener on the same button.
            switch ((DispatchedType)e.EnumType)
            {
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
