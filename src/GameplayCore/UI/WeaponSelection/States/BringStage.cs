/*
 * Slides the selector from its recorded position to the anchored origin, then hands over to
 * OpenMask. A close request during the slide switches to FadeOut instead.
 */
using System;

using UnityEngine;
using eSavca.StateMachine;

namespace GameplayCore.UI.WeaponSelection.States
{
    class BringStage : ABase_UIWeaponSelector
    {
        RectTransform _rectTrans;
        Vector2 _remPos;

        public BringStage(UIWeaponSelector item) : base(item)
        {
            _rectTrans = StateOwner.GetComponent<RectTransform>();
            // Recorded when UIWeaponSelector.Start constructs this state, before any state has
            // moved the selector.
            _remPos = _rectTrans.anchoredPosition;
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            iTween.ValueTo(StateOwner.gameObject, iTween.Hash("from", _remPos, "to", Vector2.zero, "time", 0.5f, "easetype", iTween.EaseType.easeOutBack,
                "onupdate", new Action<object>(val =>
                {
                    _rectTrans.anchoredPosition = (Vector2)val;
                }), "oncomplete", new Action<object>(val =>
                {
                    GotoState<OpenMask>();
                })));
        }

        public override void Enabled(eSavca.Observer.Pack data)
        {
        }

        public override void OnCall_CloseWindow()
        {
            // Stopping the tween keeps its oncomplete from moving to OpenMask after the close
            // request; the switch to FadeOut itself is deferred through FramedMethod.
            iTween.Stop(StateOwner.gameObject);
            StateOwner.StartCoroutine(Utils.Utils.FramedMethod(() =>
            {
                GotoState<FadeOut>();
            }));
        }
    }
}
