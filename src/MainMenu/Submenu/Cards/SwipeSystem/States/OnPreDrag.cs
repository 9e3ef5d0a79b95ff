/*
 * After a press, waits until the pointer has moved far enough to count as a drag. A release before
 * that goes to OnDragEnd, which settles the camera on the current wagon.
 */
using UnityEngine;
using eSavca.Observer;
using eSavca.Utils;

namespace MainMenu.Submenu.Cards.SwipeSystem.States
{
    internal class OnPreDrag : ABase_SwipeState
    {
        public OnPreDrag(UISwipeSystem item) : base(item) { }

        private float _firstTouchXPos;
        
        // distance after wich itll be checked
        private const float _minDistance = 1.2f;

        public override void Disabled()
        {
            
        }

        public override void Enabled()
        {
            _firstTouchXPos = GetCurrentFingerXPos();
        }

        /// <summary>
        /// When entered with a Pack, as Idle.ForceUpdateIndex does, this state skips the drag and
        /// goes straight to the glide.
        /// </summary>
        public override void Enabled(Pack data)
        {
            GotoState<OnDragEnd>();
        }
       

        public override void OnDragAction()
        {
            // check is wagon ready to drag

            StateOwner.WagonPanels.Each((panel, count) =>
            {
                if (panel.Wagon.FLAG_PAUSE_SWIPESYS == FLAG_Bool.True)
                {
                    GotoState<Paused>();
                }
            });
            if (StateOwner.CurrentState is Paused) return;

            // check distance
            float dist = GetCurrentFingerXPos() - _firstTouchXPos;

            // Example: a start at 0.4 and a pointer at 1.7 give 1.3 ≥ 1.2, so OnDrag begins.
            // Movement in either direction counts.
            if(Mathf.Abs(dist) >= _minDistance)
            {
                GotoState<OnDrag>();
            }


        }

        public override void OnDragEndAction()
        {
            GotoState<OnDragEnd>();
        }
    }
}
