/*
 * A labelled stat row that shows the current value, and next to it an optional "+gain".
 * SetDataTransaction starts a one-second animation. Update blends the value toward value plus gain
 * while the gain counts down to zero, then calls SetData with the final value, which clears the
 * gain field and right-aligns the number.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components
{
    public class UIBuff : MonoBehaviour
    {   [SerializeField] private Text _title;
        [SerializeField] private Text _currentBuffField, _addingBuffField;
        /// <summary>
        /// The counter starts at 999 so that Update does nothing until a transaction resets it to
        /// 0.
        /// </summary>
        private float _currValue, _addingValue, _diffValue, _timeCounter = 999;
        //----------------------------------------------------------
        public void Init(string title)
        {
            _title.text = title;
            _currentBuffField.text = string.Empty;
            _addingBuffField.text = string.Empty;
        }
        //----------------------------------------------------------
        public void SetData(float buffValue)
        {
            _currentBuffField.text = buffValue.ToString();
            // The value is right-aligned when there is no gain beside it and centred when there is
            // one.
            _currentBuffField.alignment = TextAnchor.MiddleRight;
            _addingBuffField.text = string.Empty;
        }
        //----------------------------------------------------------
        public void SetData(float buffValue, float addingValue)
        {
            _currentBuffField.text = buffValue.ToString();
            _currentBuffField.alignment = TextAnchor.MiddleCenter;

            // A gain of zero or less shows nothing.
            if (addingValue > 0)
                _addingBuffField.text = "+" + addingValue.ToString();
            else
                _addingBuffField.text = string.Empty;
        }
        //----------------------------------------------------------
        public void SetDataTransaction(float buffValue, float addingValue)
        {
            _currentBuffField.alignment = TextAnchor.MiddleCenter;

            _currValue = buffValue;
            _addingValue = addingValue;
            _diffValue = addingValue;

            // Resetting the counter starts, or restarts, the one-second animation in Update.
            _timeCounter = 0f; 
        }
        
        //==============================================================
        private void Update()
        {   if (_timeCounter > 1)
                return;

            // The counter is elapsed seconds, and it is also the blend factor.
            _timeCounter += Time.deltaTime;

            // Example: value 10 and gain 5 at t 0.4 show 12 and "+3". Lerp clamps t at 1.
            _currentBuffField.text = Mathf.Lerp(_currValue, _currValue + _diffValue, _timeCounter).ToString();
            _addingBuffField.text = "+" + Mathf.Lerp(_addingValue, 0, _timeCounter).ToString();

            // On the frame the counter reaches 1, the row settles on value plus gain. The guard
            // above stops later frames.
            if (_timeCounter >= 1) {
                SetData(_currValue + _diffValue);
            }
        }
    }
}
