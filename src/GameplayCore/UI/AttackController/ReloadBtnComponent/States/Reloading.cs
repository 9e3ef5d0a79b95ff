/*
 * Reload button state that spins the arrow image every frame while reloading and goes back to Idle
 * when reloading ends.
 */
using eSavca.Observer;
using UnityEngine;
using UnityEngine.UI;

namespace GameplayCore.UI.AttackController.ReloadBtnComponent.States
{
    class Reloading : ABasicBtnState
    {
        private readonly Image _arrowImage;

        public Reloading(UIReloadBtn item, Image _arrow) : base(item)
        {
            this._arrowImage = _arrow;
        }


        #region Overrides of ABaseState<UIReloadBtn,Reloading>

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

        public override void OnFrameUpdate()
        {
            // Turns by -5 degrees per frame, so the speed follows the frame rate: at 60 fps that
            // is 300 degrees per second, clockwise on screen.
            _arrowImage.rectTransform.Rotate( 0f, 0f, -5f );
        }

        public override void OnReloadingEnd()
        {
            GotoState<Idle>();
        }
    }
}
