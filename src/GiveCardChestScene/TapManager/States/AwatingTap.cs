/*
 * Waiting state of the tap button: the first input it sees moves it to Hiding.
 */
using eSavca.Observer;
using UnityEngine;

namespace GiveCardChestScene.TapManager.States
{
    internal class AwatingTap : ABase_tapCtrl
    {
        private readonly bool _androidPlatform;
        public AwatingTap(TapBtnController item)
            : base(item)
        {
            // The platform is checked once per state object rather than on every frame.
            _androidPlatform = Application.platform == RuntimePlatform.Android;
        }

        public override void Disabled()
        {

        }

        public override void Enabled()
        {

        }

        public override void Enabled(Pack data)
        {
        }

        public override void OnFrameUpdate()
        {
            if (_androidPlatform)
            {
                // On Android any finger on the screen counts; on other platforms only a left mouse
                // press in this frame counts.
                if (Input.touchCount > 0)
                    GotoState<Hiding>();
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                    GotoState<Hiding>();
            }
        }
    }

}
