/*
 * Alert state that shows a red message, bobs it up and down, and after a 2 s delay fades it out
 * before going back to Idle. The pack carries the message string and an optional fade time in
 * seconds.
 */
using eSavca.Observer;
using UnityEngine;

namespace GameplayCore.UI.States
{
    class ShowMessage : ABase_AlertMsg
    {
        private float _amplituda = 5f;

        public ShowMessage(UIAlertMessage item) : base(item)
        {
        }

        #region Overrides of ABaseState<UIAlertMessage,ShowMessage>

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
        }

        public override void Enabled(Pack data)
        {
            string msg = (string) data.Parameters[0];
            float time = 1f;
            // Parameters[1], when present, must be a boxed float, because unboxing an int or
            // double here throws. Without it the fade lasts 1 s.
            if (data.Parameters.Length > 1)
            {
                time = (float)data.Parameters[1];
            }

            StateOwner.TextField.gameObject.SetActive(true);
            StateOwner.TextField.text = msg;
            StateOwner.TextField.color = Color.red;
            Levitation();
            // The fade tween runs on the owner's object, not the text field, so ResetSystem stops
            // it by stopping the owner's tweens.
            iTween.ValueTo(StateOwner.gameObject, iTween.Hash("from", 1f, "to", 0f, "time", time, "delay", 2f,
                    "onupdate", (System.Action<object>) ((object val) =>
                    {
                        var c = StateOwner.TextField.color;
                        c.a = (float)val;
                        StateOwner.TextField.color = c;
                    }),
                    "oncomplete", (System.Action<object>) (val => { ResetSystem(); })));
        }

        #endregion

        public override void ResetSystem()
        {
            // Stops the fade on the owner and the bobbing on the text field, which also ends the
            // Levitation loop before going to Idle.
            iTween.Stop(StateOwner.gameObject);
            iTween.Stop(StateOwner.TextField.gameObject);
            GotoState<Idle>();
        }

        private void Levitation()
        {
            // Flips the target each call, so the text moves between local y -5 and +5. The field
            // starts at 5, so the first move goes to -5, the next to +5.
            _amplituda *= -1f;
            iTween.MoveTo(StateOwner.TextField.gameObject, iTween.Hash("y", _amplituda, "time", 1f, "islocal", true, "easetype", iTween.EaseType.easeInOutSine, "oncomplete", (System.Action<object>)(val =>
            {
                // Each completed move starts the next one, so the bobbing keeps going until
                // iTween.Stop on the text field ends it.
                Levitation();
            })));
        }
    }
}
