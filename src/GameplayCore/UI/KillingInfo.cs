/*
 * Shows a kill feed as lines in one Text. Each message is queued and the whole queue is redrawn,
 * and Update drops the oldest line each time a countdown runs out.
 */
using System.Collections.Generic;
using System.Text;
using eSavca.Utils.Singletons;
using UnityEngine;
using UnityEngine.UI;

namespace GameplayCore.UI
{
	class KillingInfo:SingletonMonoBehaviour<KillingInfo>
	{
		/// <summary>
		/// Starts high so the first ShowMsg lowers it to that message's lifetime.
		/// </summary>
		private float _timeCount = 9999;
		private Text _textField;
		private Queue<string> _messages;

		void Start()
		{
			_textField = GetComponent< Text>();
			_textField.text = string.Empty;

			_messages = new Queue<string>();
		}

		public void OnKillData(string killerName, string killedPersonName, string assistance)
		{
			// With assistance "B", killer "A" and victim "C", the line reads "A + B killed C"; an
			// empty assistance leaves out the " + B" part.
			ShowMsg(killerName + (string.IsNullOrEmpty(assistance) ? string.Empty : " + " + assistance) + " killed " + killedPersonName, 5f);
		}
		
		
		/// <summary>
		/// Queues a line of the feed; the oldest line goes after timeLife at the soonest.
		/// </summary>
		public void ShowMsg(string msg, float timeLife)
		{
			_messages.Enqueue(msg);
			UpdateInfoText();
			// Only ever shortens the running countdown; a longer timeLife never extends it.
			if (_timeCount > timeLife)
			{
				_timeCount = timeLife;
			}
		}

		void Update()
		{
			_timeCount -= Time.deltaTime;
			if (_timeCount <= 0)
			{
				if (_messages.Count > 0)
				{
					_messages.Dequeue();
					UpdateInfoText();
				}
				// After each expiry the countdown restarts at 5 s, even with an empty queue. Three
				// messages queued together leave about 5 s apart, and a new message may leave
				// sooner than its timeLife.
				_timeCount = 5;
			}
		}


		void UpdateInfoText()
		{
			StringBuilder sb=new StringBuilder();
			
			foreach (string message in _messages)
			{
				sb.AppendLine(message);
			}

			_textField.text = sb.ToString();
		}
		
	}
}
