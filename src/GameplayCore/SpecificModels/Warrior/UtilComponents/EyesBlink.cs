/*
 * Blinks at random intervals. Each time a countdown drawn from 0.25 to 5 s runs out, it draws a
 * new interval, squashes the object's Y scale to 0.05 and, 0.1 s later, sets the scale back to
 * one.
 */
using UnityEngine;
using Utils;

namespace GameplayCore.SpecificModels.Warrior.UtilComponents
{
    class EyesBlink : MonoBehaviour
    {
        public EyesBlink()
        {
        }

        private float _timeDelay;

        void Start()
        {
            this._timeDelay = Random.Range(0.25f, 5f);
        }

        void Update()
        {
            _timeDelay -= Time.deltaTime;
            if (_timeDelay <= 0f)
            {
                this._timeDelay = Random.Range(0.25f, 5f);
                transform.localScale = new Vector3(1, 0.05f, 1);
                StartCoroutine(Utils.Utils.SecondsMethod(0.1f, () =>
                {
                    transform.localScale = Vector3.one;
                }));
            }
        }
    }
}
