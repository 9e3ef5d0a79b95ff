/*
 * Active countdown state. Each update subtracts frame time from the float received on entry and
 * shows the result as hours:minutes:seconds. Going below zero moves to TimeIsUp, a restart resets
 * the count, and a forced stop returns to Idle.
 */
using System;
using UnityEngine;

using eSavca.Observer;
using eSavca.StateMachine;

namespace ChestBox.UI.Components.States
{
	internal class CountDown : ABase_Timing
	{
		private float _timeCountdown;

		public CountDown(TimeComponent item) : base (item)
		{
		}

		public override void Disabled()
		{
		}

		public override void Enabled()
		{
		}

		public override void Enabled(Pack data)
		{
			// The pack's first parameter must be a boxed float, as Idle sends with sec * 1f. A
			// boxed int would fail this unboxing cast.
			_timeCountdown = (float)((object[])data.Parameters)[0];
		}

		public override void OnFrameUpdate()
		{
			_timeCountdown -= Time.deltaTime;

			if (_timeCountdown < 0)
			{
				GotoState<TimeIsUp>();
			}
			else
			{
				StateOwner.TimeField.text = GetTimeSpan(_timeCountdown);
			}
		}

		public override void RestartTimer(int sec)
		{
			_timeCountdown = sec * 1f;
		}

		public override void ForceStopTimer()
		{
			GotoState<Idle>();
		}

		private string GetTimeSpan(float seconds)
		{
			TimeSpan t = TimeSpan.FromSeconds(seconds);

			string answer = string.Format("{0:D2}:{1:D2}:{2:D2}",
					(t.Hours + (t.Days * 24)),
					t.Minutes,
					t.Seconds);
			return answer;
		}
	}//CountDown
}
