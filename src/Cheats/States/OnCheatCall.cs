/*
 * Opens the on-screen keyboard on entry and copies its text each frame while it is open. Once the
 * keyboard is done, cancelled or closed, the captured code goes to CheatParse.
 */
using UnityEngine;

namespace Cheats.States
{
    class OnCheatCall : ABase_CheatManager
    {
        private TouchScreenKeyboard _keyboard;
        private string _cheatCode = string.Empty;

        public OnCheatCall(CheatManager item) : base(item)
        {

        }

        public override void Disabled()
        {

        }

        public override void Enabled()
        {
            _keyboard = TouchScreenKeyboard.Open(string.Empty);
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        public override void OnFrameUpdate()
        {
            if (_keyboard != null)
            {
                if (_keyboard.active)
                    _cheatCode = _keyboard.text;

                // Cancelling sends an empty code. An empty final text keeps whatever was last
                // copied while the keyboard was active. Otherwise the final text is sent.
                if (_keyboard.done || _keyboard.wasCanceled || !_keyboard.active)
                {
                    //cancel case
                    if (_keyboard.wasCanceled || _keyboard.text == string.Empty)
                    {
                        if (_keyboard.wasCanceled) _cheatCode = string.Empty;
                    }
                    else
                    {
                        _cheatCode = _keyboard.text;
                    }

                    if (_keyboard == null)
                    {
                        return;
                    }

                    // Closing and clearing the keyboard before the switch stops later frames from
                    // sending the code again.
                    _keyboard.active = false;
                    _keyboard = null;

                    GotoState<CheatParse>(new eSavca.Observer.Pack { Parameters = new object[] { _cheatCode } });
                }
            }
        }
    }
}
