/*
 * Makes a collider-backed object act as a button. Pressing shrinks it to 95%, and a release while
 * it is still pressed restores the scale and dispatches a UI_Btn_Click event.
 */
using eSavca.Observer;
using eSavca.Observer.Unity;
using UnityEngine;

namespace Utils.SomeHeplers
{
    public class SimpleButton : EMonoBehaviour
    {
        private bool _flag_pressed;
        private bool _flag_click;

        private void OnMouseDown()
        {
            _flag_pressed = true;
            this.transform.localScale = Vector3.one * 0.95f;
        }

        private void OnMouseUpAsButton()
        {
            if (_flag_pressed)
            {
                _flag_click = true;
            }
            Unpress();
        }

        /// <summary>
        /// Leaving the object releases it without a click, so dragging off cancels the press.
        /// </summary>
        private void OnMouseExit()
        {
            Unpress();
        }

        private void OnMouseUp()
        {
            if (_flag_pressed)
            {
                _flag_click = true;
            }

            Unpress();
        }

        private void Unpress()
        {
            // Whichever release callback runs first clears the press, so the others return here
            // and one press yields at most one click.
            if (!_flag_pressed) return;
            _flag_pressed = false;
            this.transform.localScale = Vector3.one;

            if (_flag_click)
            {
                _flag_click = false;
                DispatchEvent(new ERespond(DispatchedType.UI_Btn_Click, null));
            }
        }
    }
}
