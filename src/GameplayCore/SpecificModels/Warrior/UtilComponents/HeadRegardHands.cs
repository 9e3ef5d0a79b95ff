/*
 * Calls AdjustEyes once at Start and again from Update whenever the current vertical value differs
 * from the remembered one, storing the new value first. _deltaMoveY is an inspector-set
 * bottom-to-top range.
 */
using UnityEngine;

namespace GameplayCore.SpecificModels.Warrior.UtilComponents
{
    class HeadRegardHands : MonoBehaviour
    {
        [SerializeField]
        [Tooltip("Limit position from botton to top")]
        private Vector2 _deltaMoveY;

        private float _remLastVertValue;

        public HeadRegardHands()
        {
        }
		
        private void Start()
        {
            this.AdjustEyes();
        }

        private void Update()
        {
            float curY = 0;
            if (_remLastVertValue != curY)
            {
                _remLastVertValue = curY;
                this.AdjustEyes();
            }
        }

        private void AdjustEyes()
        {

        }
    }
}
