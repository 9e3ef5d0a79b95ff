/*
 * Shows a "+score" combo popup. Scores that arrive within 3 seconds of the previous one add up.
 * The text pops in with an elastic scale tween and fades out as its timer runs down.
 */
using System;
using eSavca.Utils.Singletons;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace GameplayCore.UI.StatisticPanel
{
	class UIComboPanel : SingletonMonoBehaviour<UIComboPanel>
	{
		[SerializeField]
		private Text _comboField;
		/// <summary>
		/// Seconds left on the combo; also reused as the text alpha.
		/// </summary>
		private float _timer;
		private int _sumScore;

		private Color _colorYellow = Color.yellow;
		
		void Awake()
		{
			_comboField.text = string.Empty;
		}

		void Update()
		{
			if (_timer > 0)
			{
				_timer -= Time.deltaTime;
				if (_timer <= 0)
				{
					_comboField.text = string.Empty;
				}

				// Alpha equals the seconds left, so the text stays fully opaque until the last
				// second and then fades. At 0.5 s left it is half transparent.
				_colorYellow.a = _timer;
				_comboField.color = _colorYellow;
			}
			
		}


		/// <summary>
		/// Отобразить счет
		/// </summary>
		public void ShowScore(int score)
		{
			// Inside the window scores accumulate: 10 then 15 within 3 s show "+25"; after it
			// expires the next score starts fresh.
			if (_timer > 0) _sumScore += score;
			else _sumScore = score;
			
			try
			{
				// Stops the previous pop tween by name so two scale tweens do not overlap; any
				// exception from this is ignored.
				iTween.StopByName("_combo_scaller");
			}
			catch (Exception e)
			{
			}
			
			_timer = 3;
			_comboField.text   = "+" + _sumScore;
			// Restores full alpha for the new popup.
			_colorYellow = Color.yellow;
			
			// Collapses the text so the tween, started through the coroutine from
			// Utils.Utils.FramedMethod, grows it back to full size over 0.4 s.
			_comboField.transform.localScale = Vector3.zero;
			StartCoroutine(Utils.Utils.FramedMethod( ()=>
			                       {
				                       iTween.ScaleTo(_comboField.gameObject,
				                                      iTween.Hash("scale", Vector3.one,
				                                                  "time", .4f,
				                                                  "easetype", iTween.EaseType.easeOutElastic,
				                                                  "name", "_combo_scaller"));
			                       }));
		}
		
		
	}
}
