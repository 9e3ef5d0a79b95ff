/*
 * Shrinks the tap button to zero over 0.35 s and then returns to Idle.
 */
using eSavca.Observer;
using System;

namespace GiveCardChestScene.TapManager.States
{
    internal class Hiding : ABase_tapCtrl
    {
        public Hiding(TapBtnController item)
            : base(item)
        { }

        public override void Disabled()
        {

        }

        public override void Enabled()
        {
            // Returning to Idle is what raises Process_End, so listeners hear of the tap only
            // after the button is gone.
            iTween.ScaleTo(StateOwner.BtnGO, iTween.Hash(
                "scale", UnityEngine.Vector3.zero,
                "time", 0.35f,
                "easetype", iTween.EaseType.easeInBack,
                "oncomplete", (System.Action<object>)((val) => GotoState<Idle>())
            ));
        }

        public override void Enabled(Pack data)
        {
        }
    }

}
