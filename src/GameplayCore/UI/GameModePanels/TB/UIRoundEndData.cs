/*
 * Singleton panel for round-end messages, with an optional countdown. Start hides it. ShowInfo
 * shows text, and the overload with a time also starts a countdown that Update decrements and
 * prints while it stays positive.
 */
using UnityEngine;
using UnityEngine.UI;
using eSavca.Utils.Singletons;

namespace GameplayCore.UI.GameModePanels.TB
{
    public class UIRoundEndData : SingletonMonoBehaviour<UIRoundEndData>
    {
        [SerializeField]
        private GameObject _panel;

        [SerializeField]
        private Text _textField;

        [SerializeField]
        private Text _timeField;

        private float _timeCount = 0f;

        void Start()
        {
            Hide();
        }

        void Update()
        {
            // Once the count reaches zero or below, updates stop and the field keeps the last
            // printed text.
            if (_timeCount > 0f)
            {
                _timeCount -= Time.deltaTime;
                // The custom format drops leading zeros and groups thousands. For example, 12.345
                // prints "12.35s ", 0.5 prints ".5s " and 1234.5 prints "1,234.5s ".
                _timeField.text = string.Format("{0:#,###.##}", _timeCount) + "s ";
            }
        }

        /// <summary>
        /// This overload leaves _timeCount alone, so an earlier countdown keeps running under the
        /// new text.
        /// </summary>
        public void ShowInfo(string mess)
        {
            _panel.SetActive(true);
            _textField.text = mess;
        }

        public void ShowInfo(string mess, float time) 
        {
            // The time is set before the panel shows, so the next Update already counts down.
            _timeCount = time;
            ShowInfo(mess);
        }

        public void Hide()
        {
            // Hiding does not reset _timeCount, so a running countdown keeps updating the hidden
            // text.
            _panel.SetActive(false);
        }
    }
}
