/*
 * Chest state while the chest is opening on a timer. Each frame it counts a local float down and
 * passes the value to the owner's time manager. It re-reads the remaining seconds from the time
 * stamper whenever a refresh is requested or the local count drops below zero.
 */
using System;
using UnityEngine;

using eSavca.Observer;
using eSavca.StateMachine;
using Database.PlayerData;
using eSavca.Utils.Singletons;

namespace ChestBox.States
{
	internal class InTimingOpen : ABase_ChestState
	{
		private float _timeCounter;

		public InTimingOpen(Chest item) : base(item)
		{
		}

		public override void Disabled()
		{
			
		}

		public override void Enabled()
		{
			_timeCounter = Utils.TimeStamper.GetSecRemaining() * 1f;

			if (StateOwner.LockerObj != null)
			{
				UnityEngine.Object.Destroy(StateOwner.LockerObj.gameObject);
			}
			StateOwner.OpenedChestObj.SetActive(false);
		}

		public override void Enabled(Pack data)
		{
		}

		public override void OnFrameUpdate()
		{
			_timeCounter -= Time.deltaTime;

			// A negative local count is checked against a fresh stamper reading. If seconds still
			// remain, counting continues from that value. Otherwise the slot is marked
			// ReadyToOpen, the opening effect is shown and the state changes.
			if (_timeCounter < 0)
			{
				_timeCounter = Utils.TimeStamper.GetSecRemaining() * 1f;
				if (_timeCounter <= 0)
				{
					SingletonEObject<ProfManager>.Instance.DataGameProgress.ChangeChestMode(StateOwner.SlotNr, ChestModeType.ReadyToOpen);
					StateOwner.FX_OpecChest.SetActive(true);
					GotoState<ReadyToOpen>();
				}
			}
			else
			{
				if (StateOwner.TimeManager != null)
					StateOwner.TimeManager.UpdateData(_timeCounter);
			}
		}

		public override void DoRefresh()
		{
			_timeCounter = Utils.TimeStamper.GetSecRemaining() * 1f;
		}

	}//InTimingOpen
}
