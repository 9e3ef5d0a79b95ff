/*
 * Turns this object about the Z axis so its X axis points along the host's movement since the
 * previous LateUpdate. With the straight-trajectory option set, it aligns only during the first
 * ten LateUpdates and then keeps that rotation; otherwise it aligns every frame.
 */
using UnityEngine;

namespace Utils.SomeHeplers
{
    public class LookAtMoveDirection : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("The host that is moving")]
        private Transform _bodyHostMoved;
        [SerializeField]
        [Tooltip("If you are sure that the object will fly on the straight trajectory")]
        private bool _minAligment;

        private Vector3 _lastPosition;
        private int _alignCount;

        // Use this for initialization
        void Start()
        {
            _alignCount = _minAligment ? 10 : 0;
            _lastPosition = _bodyHostMoved.position;
        }

        // Update is called once per frame
        void Update()
        {

        }

        void LateUpdate()
        {
            if (!_minAligment || _alignCount > 0 && _minAligment)
            {
                AlignToMoveDirection();
            }

            // The position is recorded even when no alignment runs, so any later direction spans
            // only one frame.
            _lastPosition = _bodyHostMoved.position;
        }

        private void AlignToMoveDirection()
        {
            if (_alignCount > 0)
            {
                _alignCount--;
            }

            // Direction is the host's position minus the host's position from the previous
            // frame.
            Vector3 directionMove = _bodyHostMoved.position - _lastPosition;
            if (directionMove != Vector3.zero)
            {
                // Atan2 gives the heading in degrees: a move of (0, 1) gives 90 and a move of (-1,
                // 0) gives 180. A zero move leaves the rotation unchanged.
                float angle = Mathf.Atan2(directionMove.y, directionMove.x) * Mathf.Rad2Deg;
                this.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
        }
    }
}
