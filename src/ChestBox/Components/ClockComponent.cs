/*
 * Animates a clock icon. Each hand starts at a random angle and then turns every frame: the big
 * hand by 12 degrees and the small one by 1 degree, a 12:1 ratio.
 */
using UnityEngine;

namespace ChestBox.Components
{
    class ClockComponent : MonoBehaviour
    {
        [SerializeField]
        GameObject _bigArrow;

        [SerializeField]
        GameObject _smallArrow;

        float _speed = 10f;

        private void Start()
        {
            _bigArrow.transform.localEulerAngles = new Vector3(0, 0, -1f * UnityEngine.Random.Range(0f, 360f));
            _smallArrow.transform.localEulerAngles = new Vector3(0, 0, -1f * UnityEngine.Random.Range(0f, 360f));
        }
        
        private void Update()
        {
            // The turn is per frame, not scaled by Time.deltaTime, so the visible speed follows
            // the frame rate.
            _bigArrow.transform.Rotate(0f, 0f, -1.2f * _speed);
            _smallArrow.transform.Rotate(0f, 0f, -0.1f * _speed);
        }
    }
}
