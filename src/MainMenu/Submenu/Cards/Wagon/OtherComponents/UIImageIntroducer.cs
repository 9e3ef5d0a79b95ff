/*
 * Reveals an image by growing its fill from 0 to 1 after Show(true), and hides it at once on
 * Show(false).
 */
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu.Submenu.Cards.Wagon.OtherComponents
{
    public class UIImageIntroducer : MonoBehaviour
    {
        Image _img;
        [SerializeField]
        private float _speed = 3;

        /// <summary>
        /// A negative value means idle; Show(true) starts it at 1 and Update counts it down.
        /// </summary>
        float _timeCounter = -1;

        void Awake()
        {
            _img = GetComponent<Image>();
        }

        void Update()
        {
            if (_timeCounter < 0)
            {
                return;
            }

            // With speed 3 the counter goes from 1 to 0 in about a third of a second.
            _timeCounter -= Time.deltaTime * _speed;

            // Lerp from 1 to 0 gives fill 0 at the start and 1 when the counter reaches 0; the
            // clamp holds fill at 1 on the frame the counter goes negative, after which Update
            // stops changing it.
            _img.fillAmount = Mathf.Lerp(1, 0, _timeCounter);
        }

        public void Show(bool val)
        {
            if (val)
                _timeCounter = 1;
            else
            {
                _timeCounter = -1;
                _img.fillAmount = 0;
            }
        }
    }
}
