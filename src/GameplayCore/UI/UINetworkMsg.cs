/*
 * On a Photon disconnect it shows a message and a six-second countdown, then Update loads the Main
 * scene when the countdown ends.
 */
using eSavca.Staterr;
using UnityEngine;
using UnityEngine.UI;

namespace GameplayCore.UI
{
	public class UINetworkMsg:MonoBehaviour
	{
		[SerializeField]
		private Text _msgTField;
		[SerializeField]
		private Text _timeTField;

		
		private float _timeCount;

		public void OnPhotonDisconnect()
		{
			_msgTField.text = "Проблемы с соединением :(\nВозвращаем вас в лобби ...";

			_timeCount = 6;

		}


		void Update()
		{
			if (_timeCount > 0)
			{
				_timeCount -= Time.deltaTime;
				// Whole seconds are shown, rounded down: 5.3 s left reads "5 sec".
				_timeTField.text = Mathf.FloorToInt(_timeCount)+" sec";
				if (_timeCount <= 0)
				{
					// Runs once, because the countdown is then at or below 0 and the outer check
					// stops further updates.
					UnityEngine.SceneManagement.SceneManager.LoadScene("Scenes/Main");
				}
				
				
			}


		}
	}
}
