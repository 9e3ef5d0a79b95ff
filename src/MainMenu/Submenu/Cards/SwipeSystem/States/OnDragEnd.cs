/*
 * Glides the camera x from where the drag left it to the current wagon's XPos, then returns to
 * Idle. A new drag during the glide goes straight back to OnDrag.
 */
using UnityEngine;
using eSavca.Observer;

namespace MainMenu.Submenu.Cards.SwipeSystem.States
{
    internal class OnDragEnd : ABase_SwipeState
    {
        public OnDragEnd(UISwipeSystem item) : base(item) { }

        private float _timeCount;
        private float _currXPos;
        private float _nextXPos;
        private Vector3 _cameraPos;

        /// <summary>
        /// Progress grows by deltaTime*4 each frame, so the glide takes a quarter second, about 15
        /// frames at 60 fps.
        /// </summary>
        private float _speed = 4f;

        public override void Disabled()
        {
            
        }

        public override void Enabled()
        {
            _timeCount = 0;
            _cameraPos = StateOwner.ViewCamera.transform.position;
            _currXPos = _cameraPos.x;
            // The target is read once on entry, after OnDrag has already written the new index.
            _nextXPos = StateOwner.WagonPanels[StateOwner.CurrentWagonIndex].XPos;
        }

        public override void Enabled(Pack data)
        {
        }

        public override void OnFrameUpdate()
        {
            
            _timeCount += Time.deltaTime*_speed;

            // Lerp clamps at 1, so the final frame puts the camera on the wagon.
            _cameraPos.x = Mathf.Lerp(_currXPos, _nextXPos, _timeCount);
            StateOwner.ViewCamera.transform.position = _cameraPos;

            if (_timeCount >= 1)
            {
                GotoState<Idle>();
            }
        }

        public override void OnDragAction()
        {
            GotoState<OnDrag>();
        }
    }
}
