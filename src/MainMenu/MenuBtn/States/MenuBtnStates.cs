/*
 * Defines the states of MenuBtn. Idle rests at the idle position, MoveOut slides to the pressed
 * position and then becomes Pressed, Pressed rests there and reports the click, and MoveIn slides
 * back and becomes Idle. The tweens run 0.25 seconds in local space with an ease-out-back curve,
 * and their completion callbacks trigger the next transition. Clicks only matter in Idle, and
 * unpress requests only in MoveOut and Pressed; other states ignore them through the empty base
 * methods.
 */
using UnityEngine;
using System;
using eSavca.StateMachine;
using eSavca.Observer;
using Utils;

namespace MainMenu.MenuBtn.States {
    public abstract class ABtnBaseBehaviour : ABaseState<MenuBtn, ABtnBaseBehaviour, IBtnBaseBehaviour>, IBtnBaseBehaviour {
        public ABtnBaseBehaviour(MenuBtn item) : base(item) { }

        public virtual void                 OnClick() { }

        public virtual void                 UnPress() { }
    }

    class Idle : ABtnBaseBehaviour {
        private readonly Vector2        _endPos;

        public Idle(MenuBtn item, Vector2 endPos) : base(item) {
            _endPos = endPos;
        }

        public override void            Disabled() { }

        public override void            Enabled() {
            StateOwner.transform.localPosition = _endPos;
        }

        public override void            OnClick() {
            GotoState<MoveOut>();
        }
    }

    class MoveIn : ABtnBaseBehaviour {
        private readonly Vector2        _endPos;

        public MoveIn(MenuBtn item, Vector2 endPos) : base(item) {
            _endPos = endPos;
        }

        public override void            Disabled() { }

        public override void            Enabled() {
            StateOwner.StartCoroutine(Utils.Utils.FramedMethod(delegate {
                // The tween starts inside a coroutine from FramedMethod run on the button. MoveIn
                // overrides no input handler, so clicks during the slide back are ignored.
                iTween.MoveTo(StateOwner.gameObject, iTween.Hash("x", _endPos.x, "y", _endPos.y, "time", 0.25f, "easetype", iTween.EaseType.easeOutBack, "islocal", true, "oncomplete", (Action<object>)(val => {
                    GotoState<Idle>();
                })));
            }));
        }
    }

    class MoveOut : ABtnBaseBehaviour {
        private readonly Vector2        _endPos;

        public MoveOut(MenuBtn item, Vector2 endPos) : base(item) {
            _endPos = endPos;
        }

        public override void            Disabled() { }

        public override void            Enabled() {
            // UI_Btn_Down goes out as soon as the slide starts, before the button reaches its
            // pressed position; the click event waits for Pressed.
            StateOwner.DispatchEvent(new ERespond(DispatchedType.UI_Btn_Down, null));
            iTween.MoveTo(StateOwner.gameObject, iTween.Hash("x", _endPos.x, "y", _endPos.y, "time", 0.25f, "easetype", iTween.EaseType.easeOutBack, "islocal", true, "oncomplete", (Action<object>)(val => {
                GotoState<Pressed>();
            })));
        }

        public override void            UnPress() {
            // Stops the running slide so its oncomplete callback cannot still move the button into
            // Pressed after MoveIn starts.
            iTween.Stop(StateOwner.gameObject);
            GotoState<MoveIn>();
        }
    }

    class Pressed : ABtnBaseBehaviour {
        private readonly Vector2        _endPos;

        private readonly MenuBtnType    _btnType;

        public Pressed(MenuBtn item, Vector2 endPos, MenuBtnType type) : base(item) {
            _endPos     = endPos;
            _btnType    = type;
        }

        public override void            Disabled() { }

        public override void            Enabled() {
            // Snaps to the end position so that a button started directly in Pressed sits
            // correctly, then sends UI_Btn_Click with this button's type.
            StateOwner.transform.localPosition = _endPos;
            StateOwner.DispatchEvent(new ERespond(DispatchedType.UI_Btn_Click, _btnType));
        }

        public override void            UnPress() {
            GotoState<MoveIn>();
        }
    }
}
