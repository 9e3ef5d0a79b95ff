/*
 * Wraps a button with a title text, fetches the Button component on first use, and lets the button
 * appear with a delayed scale-up animation.
 */
using eSavca.Observer;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu.Submenu.Cards.Wagon.OtherComponents
{
    public class UISimpleButtonWithTitle : MonoBehaviour
    {
        private Button _btn;
        [SerializeField]
        private Text _btnTitle;

        public Button.ButtonClickedEvent onClick
        {
            // Lazy lookup lets callers add listeners before Awake has run, and the result is
            // cached after the first access.
            get { if (_btn == null) _btn = GetComponent<Button>(); return _btn.onClick; }
        }
        public bool interactable
        {
            get { if (_btn == null) _btn = GetComponent<Button>(); return _btn.interactable; }
            set { if (_btn == null) _btn = GetComponent<Button>(); _btn.interactable = value; }
        }

        public virtual void SetData(string title, Pack data)
        {
            _btnTitle.text = title;
        }

        /// <summary>
        /// Hiding is instant; showing resets scale to zero and then tweens it to one over 0.25
        /// seconds after timeDelay, with an overshoot from easeOutBack.
        /// </summary>
        public void Show(float timeDelay, bool val)
        {
            if (!val)
                gameObject.SetActive(false);
            else
            {
                gameObject.SetActive(true);
                transform.localScale = Vector3.zero;
                iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", 0.25f, "delay", timeDelay, "easetype", iTween.EaseType.easeOutBack));
            }
        }
    }
}
