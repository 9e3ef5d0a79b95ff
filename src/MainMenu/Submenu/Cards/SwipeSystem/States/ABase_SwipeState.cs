/*
 * Base for every swipe state. Each input and lifecycle hook does nothing by default, so a state
 * overrides only the events it reacts to. GetCurrentFingerXPos gives the pointer x relative to the
 * camera.
 */
using UnityEngine;
using eSavca.StateMachine;

namespace MainMenu.Submenu.Cards.SwipeSystem.States
{
    public abstract class ABase_SwipeState : ABaseState<UISwipeSystem, ABase_SwipeState, IBase_SwipeState>, IBase_SwipeState
    {
        public ABase_SwipeState(UISwipeSystem item) : base(item) { }


        public virtual void OnDragAction() { }
        public virtual void OnDragEndAction() { }
        public virtual void OnOpen() { }
        public virtual void ForceUpdateIndex(ref int indexRef, int newIndex) { }
        public virtual void OnFrameUpdate() { }

        protected float GetCurrentFingerXPos()
        {
            Vector2 touchPos;
            
            if (Input.touchCount == 0)
            {
                touchPos = Input.mousePosition;
            }
            else
            {
                 touchPos = Input.GetTouch(0).position;
            }

            // Subtracting the camera x gives an offset from the camera in world units, so a fixed
            // screen point keeps its value while the camera moves. The mouse is used only when no
            // touch is active.
            return StateOwner.ViewCamera.ScreenToWorldPoint(touchPos).x - StateOwner.ViewCamera.transform.position.x;
        }
    }
}
