/*
 * Shows the player's gold, counting toward the latest value from the profile manager's
 * temp-currency events over one second.
 */
using eSavca.Observer;
using eSavca.Utils.Singletons;
using UnityEngine;
using UnityEngine.UI;
using Database.PlayerData;

namespace GameplayCore.UI.StatisticPanel
{
	public class UIGoldHolder : MonoBehaviour
	{
		[SerializeField]
		private Text _goldTField;

		private int _currValue;
		private int _nextValue;
		private float _timeCount;
		
		void Start()
		{
			_currValue = _nextValue = 0;
			_timeCount = 0;
			_goldTField.text = _currValue.ToString();
		}


		void OnEnable()
		{
			// Listens only while enabled, and unsubscribes in OnDisable.
			SingletonEObject<ProfManager>.Instance.AddEventListener(OnEventHanlder);
		}


		void OnDisable()
		{
			SingletonEObject<ProfManager>.Instance.RemoveEventListener(OnEventHanlder);
		}

		void Update()
		{
			if (_nextValue != _currValue)
			{
				_timeCount += Time.deltaTime;
				// Lerp uses elapsed seconds as t. Going from 100 to 200, it shows 150 after 0.5 s.
				_goldTField.text = Mathf.FloorToInt(Mathf.Lerp(_currValue, _nextValue, _timeCount)).ToString();
				
				// After a full second it snaps to the target and stops, because the two values are
				// then equal.
				if (_timeCount >= 1)
				{
					_currValue = _nextValue;
					_goldTField.text = _currValue.ToString();
				}
			}
		}

		void OnEventHanlder(object sender, ERespond e)
		{
			switch ((DispatchedType)e.EnumType)
			{
				case DispatchedType.UserData_OnTempCurrencyValue:
					Pack p = (Pack) e.Data;
					CurrencyType cur_type = (CurrencyType) p.Parameters[0];
					int value = (int) p.Parameters[1];
					// Events for any currency other than gold are ignored.
					if (cur_type == CurrencyType.Gold)
					{
						// A new target restarts the count from _currValue rather than from the
						// number on screen, so a change mid-count makes the display jump.
						_nextValue = value;
						_timeCount = 0;
					}
					break;
			}
		}
	}
}
