/*
 * Slides the selector back from wherever it is to the position it had when this state was
 * constructed, linearly over 0.5 seconds, then returns to Idle.
 */
using UnityEngine;
using System;
using eSavca.StateMachine;

namespace GameplayCore.UI.WeaponSelection.States
{
    class FadeOut : ABase_UIWeaponSelector
    {
        RectTransform _rectTrans;
        Vector2 _remPos;

        public FadeOut(UIWeaponSelector item) : base(item)
        {
            _rectTrans = StateOwner.GetComponent<RectTransform>();
            _remPos = _rectTrans.anchoredPosition;
        }

        public override void Disabled()
        {
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }
        public override void Enabled()
        {
            // Starting from the current position lets a close that interrupts BringStage or
            // OpenMask carry on smoothly from the point already reached.
            iTween.ValueTo(StateOwner.gameObject, iTween.Hash("from", _rectTrans.anchoredPosition, "to", _remPos, "time", 0.5f, "easetype", iTween.EaseType.linear,
                "onupdate", new Action<object>(val =>
                {
                    _rectTrans.anchoredPosition = (Vector2)val;
                }), "oncomplete", new Action<object>(val =>
                {
                    GotoState<Idle>();
                })));
        }
    }
}
