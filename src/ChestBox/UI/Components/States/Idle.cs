/*
 * Resting timer state. Restarting with a number of seconds enters CountDown, passing the seconds
 * as a float in the pack's first parameter.
 */
using eSavca.Observer;
using eSavca.StateMachine;

namespace ChestBox.UI.Components.States
{
	internal class Idle : ABase_Timing
	{
		public Idle(TimeComponent item) : base (item)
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
		}

		public override void RestartTimer(int sec)
		{
			GotoState<CountDown>(new Pack()
			{
				Parameters = new object[] { sec * 1f }
			});
		}
	}//Idle
}
