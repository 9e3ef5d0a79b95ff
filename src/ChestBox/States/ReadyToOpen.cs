/*
 * Final chest state. Entering it shows the opened chest and the treasure effect, hides the closed
 * chest, wipes the timer display and removes the locker. Pressing the chest then records the
 * opening for the slot, destroys the chest object and loads the ChestOpen scene.
 */
using System;
using UnityEngine;

using Database.PlayerData;
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils.Singletons;

namespace ChestBox.States
{
	internal class ReadyToOpen : ABase_ChestState
	{
		public ReadyToOpen(Chest item) : base(item)
		{
		}

		public override void Disabled()
		{
		
		}

		public override void Enabled()
		{
			StateOwner.OpenedChestObj.SetActive(true);
			StateOwner.ClosedChestObj.SetActive(false);
			StateOwner.FX_Treasure.SetActive(true);
			if (StateOwner.TimeManager != null)
			{
				StateOwner.TimeManager.Wipe();
			}
			if (StateOwner.LockerObj != null)
			{
				UnityEngine.Object.Destroy(StateOwner.LockerObj.gameObject);
			}
		}

		public override void Enabled(Pack data)
		{
		}

		public override void OnPressChest()
		{
			// This override replaces the base press behaviour, so no info window opens in this
			// state.
			SingletonEObject<ProfManager>.Instance.DataGameProgress.OpenChest(StateOwner.SlotNr, ChestBoxesType.None);

			UnityEngine.Object.Destroy(StateOwner.gameObject);

			SingletonMonoBehaviour<MySceneLoader>.Instance.LoadScene("ChestOpen", false);
		}

		private void Shake()
		{
			iTween.ShakeRotation(StateOwner.gameObject, iTween.Hash(
				"z", 5f, "time", 1f, "delay", 1f, "oncomplete", new Action<object>((val) => {
				Shake();
			})));
		}
	}//ReadyToOpen
}
