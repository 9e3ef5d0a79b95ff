// Stand-in for the (maker-modified) CnControls on-screen stick: holds its axis values and reports presses on the GameStream<JoystickState>.
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
    public class SimpleJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";
        public JoystickControllerType JoystickType = JoystickControllerType.MOVE;

        private float _horizontal;
        private float _vertical;

        private void OnEnable()
        {
            CnInputManager.Register(this);
        }

        private void OnDisable()
        {
            CnInputManager.Unregister(this);
            _horizontal = _vertical = 0f;
        }

        /// <summary>A finger touches the stick: dispatches STATE_DOWN with this stick's kind.</summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            GameStream<JoystickState>.DispatchEvent(JoystickState.STATE_DOWN,
                new Pack { Parameters = new object[] { JoystickType } });
        }

        /// <summary>
        /// Stands in for dragging the stick: sets its axes, each clamped to [-1, 1], as read by
        /// CnInputManager.GetAxis. Only a test or the host calls it.
        /// </summary>
        public void SetAxes(float horizontal, float vertical)
        {
            _horizontal = Mathf.Clamp(horizontal, -1f, 1f);
            _vertical = Mathf.Clamp(vertical, -1f, 1f);
        }

        /// <summary>The finger leaves the stick (eventData may be null): axes back to 0, then STATE_UP.</summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            _horizontal = _vertical = 0f;
            GameStream<JoystickState>.DispatchEvent(JoystickState.STATE_UP,
                new Pack { Parameters = new object[] { JoystickType } });
        }

        internal float GetAxisValue(string axisName)
        {
            if (axisName == HorizontalAxisName)
                return _horizontal;
            if (axisName == VerticalAxisName)
                return _vertical;
            return 0f;
        }
    }
}
