/*
 * Shows one currency amount from the player profile and counts it up or down over one second when
 * the profile reports a change. OnEnable reads the value and subscribes to the profile manager's
 * events. The handler stores a new value and restarts the animation. Update lerps the displayed
 * number until the timer reaches 1, then settles it.
 */
using UnityEngine;
using UnityEngine.UI;
using eSavca.Utils.Singletons;
using eSavca.Observer;
using Database.PlayerData;
using eSavca.Utils;
using Database.Utils;

namespace MainMenu.Other
{
    public class ResourceViewer : MonoBehaviour
    {
        #region INSP

        [SerializeField]
        private CurrencyType _resourceType;
        [SerializeField]
        private Text _dataField;

        #endregion


        #region PRIVATE VARS

        private int _currentVal;

        /// <summary>
        /// _oldValue is the last settled value the animation starts from. _timeCounter runs from 0
        /// to 1, and any value at or above 1 means idle.
        /// </summary>
        private int _oldValue;
        private float _timeCounter;
        #endregion


        #region MONO

        void OnEnable()
        {
            _currentVal = SingletonEObject<ProfManager>.Instance.DataGameProgress.GetCurrency(_resourceType);
            UpdateViewData();
            SingletonEObject<ProfManager>.Instance.AddEventListener(OnEventHandler);
        }

        void OnDisable()
        {
            SingletonEObject<ProfManager>.Instance.RemoveEventListener(OnEventHandler);
        }

        void Update()
        {
            if (_timeCounter >= 1)
            {
                return;
            }

            _timeCounter += Time.deltaTime;
            // Example: going from 100 to 200, after 0.5 s Lerp gives 150 and the text shows 150.
            // The floor drops any fractional part.
            _dataField.text = Mathf.FloorToInt(Mathf.Lerp(_oldValue, _currentVal, _timeCounter)).ToString();

            if (_timeCounter >= 1)
            {
                UpdateViewData();
            }
        }

        #endregion


        #region EVENT

        private void OnEventHandler(object sender, ERespond e)
        {
            DispatchedType type = (DispatchedType)e.EnumType;
            switch(type)
            {
                case DispatchedType.UserData_OnCurrencyValue:
                    {
                        Pack p = (Pack)e.Data;
                        CurrencyType currency = (CurrencyType)p.Parameters[0];
                        int value = (int)p.Parameters[1];

                        if (currency == _resourceType)
                        {
                            _currentVal = value;
                            // Only _timeCounter resets here, so a change arriving mid-animation
                            // restarts from the last settled value rather than from the number on
                            // screen.
                            UpdateViewData(true);
                        }

                        break;
                    }
            }
        }

        #endregion


        #region PRIVATE METHODS

        private void UpdateViewData(bool animated = false)
        {
            if (animated)
            {
                _timeCounter = 0;
            }
            else
            {
                _timeCounter = 1;
                _oldValue = _currentVal;
                _dataField.text = _currentVal.ToString();
            }
        }


        #endregion

    }
}
