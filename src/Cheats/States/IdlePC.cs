/*
 * Collects typed characters each frame and, when Return is pressed, passes the collected text to
 * CheatParse. Enabled clears the buffer so each visit starts empty.
 */
using UnityEngine;

namespace Cheats.States
{
    class IdlePC : ABase_CheatManager
    {
        private string _inputCode = string.Empty;

        public IdlePC(CheatManager item) : base(item)
        {

        }

        public override void Disabled()
        {

        }

        public override void Enabled()
        {
            _inputCode = string.Empty;
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        public override void OnFrameUpdate()
        {
            if(Input.GetKeyDown(KeyCode.Return))
            {
                // Text typed in the same frame as Return is not appended.
                GotoState<CheatParse>(new eSavca.Observer.Pack { Parameters = new object[] { _inputCode } });
            }
            else if (Input.inputString != string.Empty)
            {
                _inputCode += Input.inputString;
            }
        }
    }
}
