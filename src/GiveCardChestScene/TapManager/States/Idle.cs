/*
 * Rest state of the tap button. The button stays hidden at zero scale, Process_End is raised on
 * entry and on taps, and BringItToStage shows the button with a title.
 */
using eSavca.Observer;
using UnityEngine;

namespace GiveCardChestScene.TapManager.States
{
    internal class Idle : ABase_tapCtrl
    {
        private readonly bool _androidPlatform;
        public Idle(TapBtnController item)
            : base(item)
        {
            _androidPlatform = Application.platform == RuntimePlatform.Android;
        }

        public override void Disabled()
        {
            
        }

        public override void Enabled()
        {
            StateOwner.BtnGO.transform.localScale = Vector3.zero;
            // Entering Idle after Hiding signals the end of one tap cycle. This also fires once
            // when Init enables this state.
            StateOwner.DispatchEvent(new ERespond(DispatchedType.Process_End));
        }

        public override void Enabled(Pack data)
        {
        }

        public override void BringItToStage(string title)
        {
            GotoState<BuildingOnStage>(new Pack
            {
                Parameters = new object[] { title }
            });
        }

        /// <summary>
        /// On Android every frame with a touch dispatches Process_End; elsewhere only the frame of
        /// a left mouse press does.
        /// </summary>
        public override void OnFrameUpdate()
        {
            if (_androidPlatform)
            {
                if (Input.touchCount > 0)
                    StateOwner.DispatchEvent(new ERespond(DispatchedType.Process_End));
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                    StateOwner.DispatchEvent(new ERespond(DispatchedType.Process_End));
            }
        }

    }

}
