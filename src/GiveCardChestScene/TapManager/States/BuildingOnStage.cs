/*
 * Shows the tap button: sets its title from the Pack, scales it up, then moves to AwatingTap.
 */
using eSavca.Observer;
using System;

namespace GiveCardChestScene.TapManager.States
{
    internal class BuildingOnStage : ABase_tapCtrl
    {
        public BuildingOnStage(TapBtnController item)
            : base(item)
        { }

        public override void Disabled()
        {

        }

        public override void Enabled()
        {
        }

        public override void Enabled(Pack data)
        {
            var title = (string)((object[])data.Parameters)[0];
            StateOwner.BtnTitleField.text = title;
            // Grows to full size over 0.5 s with an overshoot ease. Taps during the tween are
            // ignored because this state keeps the empty OnFrameUpdate.
            iTween.ScaleTo(StateOwner.BtnGO, iTween.Hash(
                "scale", UnityEngine.Vector3.one,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutBack,
                "oncomplete", (System.Action<object>)((val) => GotoState<AwatingTap>())
            ));
        }
    }

}
