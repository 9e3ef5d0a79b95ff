/*
 * Chest state before timed opening starts. It hides the opened-chest object. When asked to launch
 * timing, it moves to InTimingOpen only if the player's progress data accepts starting the timer
 * for this slot.
 */
using eSavca.Observer;
using eSavca.StateMachine;
using Database.PlayerData;
using eSavca.Utils.Singletons;

namespace ChestBox.States
{
	internal class Idle : ABase_ChestState
	{
		private readonly int _secondsToOpen;

		public Idle(Chest item, int secondsToOpen) : base(item)
		{
			_secondsToOpen = secondsToOpen;
		}

		public override void Disabled()
		{
			
		}

		public override void Enabled()
		{
			StateOwner.OpenedChestObj.SetActive(false);
		}

		public override void Enabled(Pack data)
		{
		}

		public override void LaunchTiming()
		{
			if (SingletonEObject<ProfManager>.Instance.DataGameProgress.LaunchTimingOpenChest(StateOwner.SlotNr))
			{
				GotoState<InTimingOpen>();
			}
		}
	}//Idle
}
