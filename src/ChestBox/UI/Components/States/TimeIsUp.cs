/*
 * Passing state. On entry it dispatches Process_End from the owning component to its listeners and
 * then returns to Idle straight away.
 */
using eSavca.Observer;
using eSavca.StateMachine;

namespace ChestBox.UI.Components.States
{
	internal class TimeIsUp : ABase_Timing
	{
		public TimeIsUp(TimeComponent item) : base (item)
		{
		}

		public override void Disabled()
		{
		}

		public override void Enabled(Pack data)
		{
		}

		public override void Enabled()
		{
			StateOwner.DispatchEvent(new ERespond(DispatchedType.Process_End, null));
			GotoState<Idle>();
		}
	}//TimeIsUp
}
