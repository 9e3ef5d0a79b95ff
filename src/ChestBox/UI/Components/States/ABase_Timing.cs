/*
 * Base class for TimeComponent's states. It gives empty defaults for the per-frame, force-stop and
 * restart hooks, so each state overrides only the hooks it handles.
 */
using eSavca.StateMachine;

using UnityEngine;
using UnityEngine.UI;

namespace ChestBox.UI.Components.States
{
	public abstract class ABase_Timing : ABaseState<Components.TimeComponent, ABase_Timing, IBase_Timing>, IBase_Timing
	{
		public ABase_Timing(Components.TimeComponent item) : base(item)
		{
		}

		public virtual void OnFrameUpdate () {
		}
		public virtual void ForceStopTimer () {
		}
		public virtual void RestartTimer (int sec) {
		}
	}//ABase_Timing
}
