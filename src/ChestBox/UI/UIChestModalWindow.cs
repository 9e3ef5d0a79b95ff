/*
 * Modal window for one chest slot, driven by three states built in Init: Builder, Idle and
 * TimingOpen. OpenWindow reads the slot number and two callbacks from the pack and lets the
 * current state react, which routes through Builder to refresh the content. Button handlers and
 * per-frame updates are passed on to the current state. States read the serialized widgets, the
 * stored slot and the callbacks through the protected internal properties.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using GameplayCore.UI.Core;
using eSavca.StateMachine;
using eSavca.Observer;
using Database.PlayerData;

using ChestBox.UI.Components;
using ChestBox.UI.States;
using ChestBox.UI.Components.RewardsCards;

using eSavca.Utils.Singletons;

namespace ChestBox.UI {
	public class UIChestModalWindow : UIModalWindow, IStateObject<States.IBase_UIChestWin>
	{
		[SerializeField]
		private UIBtnChestComponent _btnStartOpening;
		protected internal UIBtnChestComponent BtnStartOpening => _btnStartOpening;
		[SerializeField]
		private UIBtnChestComponent _btnSpeedUp;
		protected internal UIBtnChestComponent BtnSpeedUp => _btnSpeedUp;
		[SerializeField]
		private UIBtnChestComponent _btnCrystalPay;
		protected internal UIBtnChestComponent BtnCrystalPay => _btnCrystalPay;

		[SerializeField]
		private ChestTypeImageManager _chestImgManager;
		protected internal ChestTypeImageManager ChestImgManager => _chestImgManager;
		[SerializeField]
		private Text _chestTitle;
		protected internal Text ChestTitle => _chestTitle;
		
		[SerializeField]
		private Text _reward_gold_tField;
		protected internal Text RewardGoldField => _reward_gold_tField;
		[SerializeField]
		private Text _reward_cardQuantity_tField;
		protected internal Text RewardCardsQuantityField => _reward_cardQuantity_tField;
		[SerializeField]
		private CardsRewardManager _reward_cardManager;
		protected internal CardsRewardManager RewardCardManager => _reward_cardManager;

		[SerializeField]
		private TimeComponent _timerComponent;
		protected internal TimeComponent TimerComponet => _timerComponent;

		private int _currentSlotNr;
		protected internal int CurrentSlotBox => _currentSlotNr;
		private Action _onStartTimingProcessAction;
		protected internal Action OnStartTimingProcessAction => _onStartTimingProcessAction;
		private Action<Action> _onCrystalPayAction;
		protected internal Action<Action> OnCrystalsPayAction => _onCrystalPayAction;

		private States.IBase_UIChestWin _currState;
		public States.IBase_UIChestWin CurrentState {
			get => _currState;
			set => _currState = value;
		}
		private States.IBase_UIChestWin _prevState;
		public States.IBase_UIChestWin PreviousState {
			get => _prevState;
			set => _prevState = value;
		}

		public override void Init () {
			base.Init ();

			States.Builder builder = new States.Builder(this);
			States.Idle idle = new States.Idle(this);
			States.TimingOpen timingOpen = new States.TimingOpen(this);

			// Builder links to Idle and TimingOpen, and both of those link back only to Builder.
			// These links match the GotoState calls each state makes.
			builder.AvailableStates = new States.ABase_UIChestWin[]{idle, timingOpen};
			idle.AvailableStates = new States.ABase_UIChestWin[]{builder};
			timingOpen.AvailableStates = new States.ABase_UIChestWin[]{builder};
			
			// Starting in Idle means Idle's Enabled runs during Init. It hides the timer and every
			// button except start before any slot has been read.
			_currState = idle;
			_currState.Enable();
		}

		public override void OpenWindow (Action actionOnOk, Action blockScreenOff, Pack? data = null) {
			base.OpenWindow (actionOnOk, blockScreenOff, data);

			// Without a pack, the slot and callbacks keep their previous values and no state is
			// notified.
			if (data != null)
			{
				// The parameter order must match the pack built when a chest is pressed: the slot
				// number, then the start-timing Action, then the crystal-payment Action<Action>.
				// Any mismatch makes these casts fail.
				_currentSlotNr = (int)((object[])data.Value.Parameters)[0];
				_onStartTimingProcessAction = (Action)((object[])data.Value.Parameters)[1];
				_onCrystalPayAction = (Action<Action>)((object[])data.Value.Parameters)[2];

				if (_currState != null)
					_currState.OnWindowOpen();
			}
		}

		public void Btn_StartOpenTimingProcess()
		{
			if (_currState != null)
				_currState.OnBtn_StartOpening();
		}
		public void Btn_SpeedUp()
		{
			// If a reward video is ready, the speed-up is registered to run after the video ends,
			// and the video scene is loaded. The current state is notified in either case.
			if (SingletonEMonoBehaviour<AppodealCtrl>.Instance.RewardVideo_Ready())
			{
				SingletonEMonoBehaviour<AppodealCtrl>.Instance.OnRewardVideoEndAction = () => {
					SingletonEObject<ProfManager>.Instance.DataGameProgress.SpeedUpChest();
				};
				UnityEngine.SceneManagement.SceneManager.LoadScene("Scenes/AppodealRewardVideo");
			}
			
			if (_currState != null)
				_currState.OnBtn_SpeedUp();
		}

		public void Btn_UseCrystal()
		{
			if (_currState != null)
				_currState.OnBtn_InstantOpen();
		}

		private void Update()
		{
			if (_currState != null)
				_currState.OnFrameUpdate();
		}
	}
}
