/*
 * Moves this object each physics step toward the most recently added live target plus a fixed
 * offset. Targets are kept in insertion order, destroyed ones are pruned before each move, and
 * removing the last target returns the follow to the previous one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Utils.SomeHeplers
{
    class FollowTarget : MonoBehaviour
    {
        #region Unity Field
        [SerializeField]
        private float _smoothSpeed = 0.04f;
        [SerializeField]
        private Vector3 _offset = new Vector3(0f, 0f, -10f);
        #endregion

        #region Local Fields
        private List<Transform> _targets = new List<Transform>();
        #endregion

        public void AddTarget(Transform trans)
        {
            if (_targets.Contains(trans)) return;
            _targets.Add(trans);
        }
        public void RemoveLast()
        {
            // This never removes the only remaining target; RemoveAll is the way to empty the
            // list.
            if (_targets.Count <= 1) return;
            _targets.RemoveAt(_targets.Count - 1);
        }
        public void RemoveAll()
        {            
            _targets.Clear();
        }

        void FixedUpdate()
        {
            ClearTargets();

            if (_targets.Count == 0) return;
            Vector3 _target = _targets[_targets.Count - 1].position;
            // The target's z is dropped, so the resulting z is the offset's z, which is -10 by
            // default.
            _target.z = 0f;
            Vector3 desiredPosition = _target + _offset;
            // Each step covers a fixed fraction of the remaining gap: at 0.04, a gap of 10 shrinks
            // to 9.6.
            Vector3 smoothPosition = Vector3.Lerp(transform.position, desiredPosition, _smoothSpeed);
            transform.position = smoothPosition;
        }

        void ClearTargets()
        {
            if (_targets.Count == 0)
                return;

            List<int> indexToDelete = new List<int>();
            for (int i = 0; i < _targets.Count; i++)
            {
                if (_targets[i] == null)
                {
                    indexToDelete.Add(i);
                }
            }

            // Removing from the highest index down keeps the recorded lower indices valid.
            for (int i = indexToDelete.Count - 1; i >= 0; i--)
            {
                _targets.RemoveAt(indexToDelete[i]);
            }
        }
    }
}
