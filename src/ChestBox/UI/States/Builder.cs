/*
 * Setup state for the chest window. On entry it reads the chest at the window's current slot and
 * fills in the image, localized title, gold, total card count, card list and the three buttons. It
 * then moves to TimingOpen if the chest is counting down, and to Idle otherwise. Every window open
 * passes through this state, so the content is rebuilt each time.
 */
using System;

using Database.PlayerData;
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils;
using eSavca.Utils.Singletons;

namespace ChestBox.UI.States
{
	internal class Builder : ABase_UIChestWin
	{
		public Builder(UIChestModalWindow item) : base (item)
		{
		}

		public override void Disabled()
		{
		}

		public override void Enabled()
		{
			PlayersChestBox targetSlotData = SingletonEObject<ProfManager>.Instance.DataGameProgress.GetChestAtSlot(StateOwner.CurrentSlotBox);
			StateOwner.ChestImgManager.ShowChest(targetSlotData.ChestData.Type);
			StateOwner.ChestTitle.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][targetSlotData.ChestData.BoxNameID];

			StateOwner.RewardGoldField.text = targetSlotData.ChestData.GoldQuantity.ToString();
			// The card total adds up quantities across entries, so entries of 3 and 2 give 5. The
			// card list, by contrast, shows one view per entry.
			int cardsQuantity = 0;
			targetSlotData.ChestData.Cards.Each((card, count) => {
				cardsQuantity += card.CardQuantity;
			});
			StateOwner.RewardCardsQuantityField.text = cardsQuantity.ToString();
			StateOwner.RewardCardManager.ShowCardsReward(targetSlotData.ChestData.Cards);
			StateOwner.BtnStartOpening.Init(
				Localizator.LocalizationDictionary[Settings.CurrentLanguage][9],
				GetTimeSpan(targetSlotData.ChestData.TimeToOpen), false
			);
			StateOwner.BtnSpeedUp.Init(
				Localizator.LocalizationDictionary[Settings.CurrentLanguage][10],
				GetTimeSpan(targetSlotData.ChestData.TimeSpeedUp), !SingletonEMonoBehaviour<AppodealCtrl>.Instance.RewardVideo_Ready()
			);
			StateOwner.BtnCrystalPay.Init(
				Localizator.LocalizationDictionary[Settings.CurrentLanguage][11],
				targetSlotData.ChestData.CrystalFee + "x", false);

			if (targetSlotData.CurrentMode == ChestModeType.TimingCountDown)
			{
				GotoState<TimingOpen>();
			}
			else
			{
				GotoState<Idle>();
			}
		}

		public override void Enabled(Pack data)
		{
		}

		/// <summary>
		/// Builds a localized duration from the nonzero parts only. A space follows a part only
		/// when the next unit is nonzero. For example, 3660 seconds gives one hour, a space, then
		/// one minute with no trailing space; 0 seconds gives an empty string.
		/// </summary>
		private string GetTimeSpan(int seconds)
		{
			TimeSpan t = TimeSpan.FromSeconds(seconds);
			
			string answer = string.Empty;
			
			if (t.Days > 0)
				answer += t.Days + " " + Localizator.LocalizationDictionary[Settings.CurrentLanguage][12] + (t.Hours > 0 ? " " : string.Empty);
			if (t.Hours > 0)
				answer += t.Hours + " " + Localizator.LocalizationDictionary[Settings.CurrentLanguage][13] + (t.Minutes > 0 ? " " : string.Empty);
			if (t.Minutes > 0)
				answer += t.Minutes + " " + Localizator.LocalizationDictionary[Settings.CurrentLanguage][14] + (t.Seconds > 0 ? " " : string.Empty);
			if (t.Seconds > 0)
				answer += t.Seconds + " " + Localizator.LocalizationDictionary[Settings.CurrentLanguage][15];

			return answer;
		}
	}
}
