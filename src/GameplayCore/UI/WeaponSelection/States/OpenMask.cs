/*
 * Reveals the selector's contents by tweening a value from 0 to 1 over 0.5 seconds. That value
 * drives both the mask fill and the bottom border's slide to the origin, and the state then moves
 * to OnStageReady.
 */
using UnityEngine;
using System;
using eSavca.Observer;
using eSavca.StateMachine;

namespace GameplayCore.UI.WeaponSelection.States
{
    class OpenMask : ABase_UIWeaponSelector
    {
        private Vector2 _remPos_bottomBorder;
        public OpenMask(UIWeaponSelector item) : base(item)
        {
            _remPos_bottomBorder = StateOwner.BottomBorder.anchoredPosition;
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            StateOwner.MaskImage.fillAmount = 0f;
            iTween.ValueTo(StateOwner.gameObject, iTween.Hash("from", 0f, "to", 1f, "time", 0.5f, "easetype", iTween.EaseType.linear,
                "onupdate", new Action<object>(val =>
                {
                    // The border and the mask follow the same fraction: at val 0.5 the border is
                    // halfway to the origin and the mask is half filled.
                    StateOwner.BottomBorder.anchoredPosition = Vector2.Lerp(_remPos_bottomBorder, Vector2.zero, (float)val);
                    StateOwner.MaskImage.fillAmount = (float)val;
                }), "oncomplete", new Action<object>(val =>
                {
                    GotoState<OnStageReady>();
                })));
        }

        public override void Enabled(Pack data)
        {
        }

        public override void OnCall_CloseWindow()
        {
            // Stopping the tween first keeps its oncomplete from reaching OnStageReady after
            // FadeOut has already been chosen.
            iTween.Stop(StateOwner.gameObject);
            StateOwner.StartCoroutine(Utils.Utils.FramedMethod(() =>
            {
                GotoState<FadeOut>();
            }));

        }
    }
}
