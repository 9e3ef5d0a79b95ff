/*
 * Active drag: the camera follows the finger from where the drag started. On release, the drag
 * distance decides whether the wagon index moves by one before OnDragEnd glides to it.
 */
using UnityEngine;
using eSavca.Observer;
using eSavca.Reference;
using eSavca.Utils;

namespace MainMenu.Submenu.Cards.SwipeSystem.States
{
    internal class OnDrag : ABase_SwipeState
    {
        /// <summary>
        /// The index arrives as a Ref so this state can change the swipe system's otherwise
        /// read-only CurrentWagonIndex.
        /// </summary>
        public OnDrag(UISwipeSystem item, Ref<int> wagonIndex) : base(item) 
        {
            _wagonIndex = wagonIndex;
        }

        private float _firstTouchXPos;
        private Vector3 _cameraCurrPos;
        private Ref<int> _wagonIndex;
        private float _remDiffX;

        public override void Disabled()
        {
            
        }

        public override void Enabled()
        {
            // current finger xpos
            _firstTouchXPos = GetCurrentFingerXPos();

            _cameraCurrPos = StateOwner.ViewCamera.transform.position;

            StateOwner.WagonPanels.Each((item, count) => item.Wagon.OnDragStart());

            if (StateOwner.WagonPanels[StateOwner.CurrentWagonIndex].Wagon.FLAG_FOCUSON == FLAG_Bool.Non ||
                StateOwner.WagonPanels[StateOwner.CurrentWagonIndex].Wagon.FLAG_FOCUSON == FLAG_Bool.True)
            {
                StateOwner.WagonPanels[_wagonIndex.Value].Wagon.OnWagonUnFocus();
            }

        }

        public override void Enabled(Pack data)
        {
        }

        public override void OnDragAction()
        {
            // The camera moves opposite to the finger so the wagons appear to follow it. _remDiffX
            // keeps the last offset for the release.
            var diffX = _remDiffX = GetCurrentFingerXPos() - _firstTouchXPos;
            var newPos = _cameraCurrPos;
            newPos.x -= diffX;
            StateOwner.ViewCamera.transform.position = newPos;
        }

        public override void OnDragEndAction()
        {
            // set next wagon index

            if(_remDiffX > 1.5f)
            {
                _wagonIndex.Value--;
            }
            if (_remDiffX < -1.5f)
            {
                _wagonIndex.Value++;
            }

            // The index is clamped to 0..Count-1, so swiping past either end stays on the end
            // wagon.
            if(_wagonIndex.Value < 0)
            {
                _wagonIndex.Value = 0;
            }
            if (_wagonIndex.Value >= StateOwner.WagonPanels.Count)
            {
                _wagonIndex.Value = StateOwner.WagonPanels.Count - 1;
            }

            GotoState<OnDragEnd>();
        }
       
    }
}
