/*
 * Checks each frame for a four-finger gesture. When every touch sits in its expected spot, it
 * switches to OnCheatCall, which opens the cheat keyboard.
 */
using UnityEngine;

namespace Cheats.States
{
    class Idle : ABase_CheatManager
    {
        public Idle(CheatManager item) : base(item)
        {

        }

        public override void Disabled()
        {

        }

        public override void Enabled()
        {

        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        public override void OnFrameUpdate()
        {
            if (Input.touchCount != 4)
            {
                return;
            }

            // Touches are checked by index, so the fingers must register in order: top centre,
            // screen centre, top-left corner, top-right corner. Unity's screen y grows upward, so
            // y > height − 250 means the top 250 pixels.
            Vector2 touchPos0 = Input.GetTouch(0).position;
            Vector2 touchPos1 = Input.GetTouch(1).position;
            Vector2 touchPos2 = Input.GetTouch(2).position;
            Vector2 touchPos3 = Input.GetTouch(3).position;

            float tolerantX = 250f;
            float tolerantY = 250f;

            // On a 1080-wide screen, touch 0 needs x between 290 and 790. Any failed check
            // returns, and the gesture is tested again on the next frame.
            if(touchPos0.x > Screen.width *0.5f - tolerantX && touchPos0.x < Screen.width * 0.5f + tolerantX && touchPos0.y > Screen.height - tolerantY)
            {
                ;//ok //00 - Start
            }
            else
            {
                return;
            }

            if (touchPos1.x > Screen.width * 0.5f - tolerantX && 
                touchPos1.x < Screen.width * 0.5f + tolerantX &&
                touchPos1.y > Screen.height * 0.5f - tolerantY &&
                touchPos1.y < Screen.height * 0.5f + tolerantY)
            {
                ;//ok //01 - Center
            }
            else
            {
                return;
            }

            if (touchPos2.x < tolerantX && touchPos2.y > Screen.height - tolerantY)
            {
                ;//ok //02 - left top angle
            }
            else
            {
                return;
            }

            if (touchPos3.x > Screen.width - tolerantX && touchPos3.y > Screen.height - tolerantY)
            {
                ;//ok //03 - right top angle
            }
            else
            {
                return;
            }

            GotoState<OnCheatCall>();
        }
    }
}
