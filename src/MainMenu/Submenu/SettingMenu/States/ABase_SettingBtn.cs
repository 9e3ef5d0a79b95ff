/*
 * Defines the states behind the settings button. Idle restores the remembered scale, and on press
 * it moves to Pressed, passing that scale along. Pressed shrinks the button to 95% and starts a
 * 0.5 s rotation; on release it dispatches UI_Btn_Click and moves to Sleep. Sleep tweens the scale
 * back and returns to Idle when the tween finishes.
 */
using System;
using eSavca.Observer;
using eSavca.StateMachine;
using UnityEngine;

namespace MainMenu.Submenu.SettingMenu.States
{
    public abstract class ABase_SettingBtn : ABaseState<SettingsBtn,
        ABase_SettingBtn, IBase_SettBtn>, IBase_SettBtn
    {
        public ABase_SettingBtn(SettingsBtn item) : base(item)
        {

        }

        /// <summary>
        /// Both handlers are empty by default, so a state ignores any mouse event it does not
        /// override.
        /// </summary>
        public virtual void OnMouseDownHandler()
        {

        }

        public virtual void OnMouseUpHandler()
        {

        }
    }

    class Idle : ABase_SettingBtn
    {
        /// <summary>
        /// The scale is captured in the constructor, which runs in SettingsBtn.Start, so it holds
        /// the button's starting scale.
        /// </summary>
        private readonly Vector3 _remInitScale;

        public Idle(SettingsBtn item) : base(item)
        {
            _remInitScale = StateOwner.transform.localScale;
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            StateOwner.transform.localScale = _remInitScale;
        }

        public override void Enabled(Pack data)
        {
        }

        public override void OnMouseDownHandler()
        {
            // The original scale travels in a Pack, so Pressed shrinks relative to the starting
            // scale rather than the current one.
            base.GotoState<Pressed>(new Pack()
            {
                Parameters = new object[]
                {
                    _remInitScale
                }
            });
        }
    }

    class Pressed : ABase_SettingBtn
    {
        public Pressed(SettingsBtn item) : base(item)
        {
            
        }

        public override void Disabled()
        {
           
        }

        public override void Enabled()
        {
        }

        public override void Enabled(Pack data)
        {
            var val = ((Vector3)data.Parameters[0]);

            // The scale becomes 95% of the passed value; for example, (1,1,1) becomes
            // (0.95,0.95,0.95).
            var target = val * 0.01f * 95f;

            StateOwner.transform.localScale = target;

            // No state resets the rotation, so each press adds to it.
            iTween.RotateBy(StateOwner.gameObject, iTween.Hash("z", 90, "time", 0.5f, "easetype", iTween.EaseType.linear));
        }

        public override void OnMouseUpHandler()
        {
            // The click is dispatched on release, before leaving for Sleep.
            StateOwner.DispatchEvent(new ERespond(DispatchedType.UI_Btn_Click));

            base.GotoState<Sleep>();
        }
    }

    class Sleep : ABase_SettingBtn
    {
        private readonly Vector3 _remInitScale;

        public Sleep(SettingsBtn item) : base(item)
        {
            // Sleep is constructed in the same Start call as Idle, so it remembers the same
            // starting scale.
            _remInitScale = StateOwner.transform.localScale;
        }

        public override void Disabled()
        {
           
        }

        public override void Enabled()
        {
            // The button returns to Idle only when the 0.5 s scale tween completes. Sleep
            // overrides neither handler, so presses during the tween are ignored.
            iTween.ScaleTo(StateOwner.gameObject, iTween.Hash("scale", _remInitScale, "time", 0.5f,
                "easetype", iTween.EaseType.easeOutBack,
                "oncomplete", new Action<object>((object val) =>
                {
                    base.GotoState<Idle>();
                })));
        }

        public override void Enabled(Pack data)
        {
        }
    }
}
