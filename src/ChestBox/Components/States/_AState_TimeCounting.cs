/*
 * Defines the base state for TimingManager's state machine and a TimeOver state that destroys its
 * owner's game object when enabled. The base class gives subclasses empty timer hooks and a
 * formatter that turns seconds into text.
 */
using System;
namespace ChestBox.Components.States {
	
	internal class TimeOver : ABase_TimingMan {
		public TimeOver(TimingManager item) : base (item)
		{
			
		}

		public override void Disabled()
		{
		}

		public override void Enabled()
		{
            // Entering this state removes the owner's whole GameObject from the scene, not just
            // this component.
            UnityEngine.Object.Destroy(StateOwner.gameObject);
		}

		public override void Enabled(eSavca.Observer.Pack data)
		{
		}
	}

	public abstract class ABase_TimingMan : eSavca.StateMachine.ABaseState<TimingManager, ABase_TimingMan, IBase_TimingMan>, IBase_TimingMan {
	    public ABase_TimingMan(TimingManager item) : base (item)
	    {
			
	    }
		
	    public virtual void UpdateTimerData (float timeCounter) {
			
	    }

		public virtual void DoWipe () {
			
		}

		/// <summary>
		/// With timeView, whole days are added to the hours, so 90061 seconds gives "25:01:01".
		/// Otherwise only nonzero parts are joined, giving "1d 1h 1m 1s"; 3600 gives "1h " with a
		/// trailing space, and 0 gives an empty string.
		/// </summary>
		protected string GetTimeSpan(int seconds, bool timeView = false)
		{
			TimeSpan t = TimeSpan.FromSeconds(seconds);
			
			string answer = string.Empty;
			if (timeView)
				answer = string.Format("{0:D2}:{1:D2}:{2:D2}",
						(t.Hours + (t.Days * 24)),
						t.Minutes,
						t.Seconds);
			else
			{
				if (t.Days > 0) 
					answer = t.Days + "d ";
				if (t.Hours > 0)
					answer += t.Hours + "h ";
				if (t.Minutes > 0)
					answer += t.Minutes + "m ";
				if (t.Seconds > 0)
					answer += t.Seconds + "s";
			}
			return answer;
		}
	}
	
}
