/*
 * Fills a wagon card's visuals from its weapon or armor data each time the card is built or
 * rebuilt, then hands control to Idle. Enabled branches on FLAG_IsWeaponCard to pick level,
 * points, rarity and sprite. It then fills the localized labels, computes upgrade progress and
 * hides the component group that doesn't match ownership. Idle.DoRefresh comes back to this state,
 * so every refresh reruns the whole fill.
 */
using Database;
using Database.PlayerData;
using Database.Utils;
using eSavca.Observer;
using eSavca.Utils;
using Factory;
using System;
using UnityEngine;

namespace MainMenu.Submenu.Cards.Wagon.ItemCard.States
{
    class Builder : ABase_Card
    {
        public Builder(Card item) : base(item) { }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
            var level = StateOwner.FLAG_IsWeaponCard ? StateOwner.WeaponCardData.Value.CurrentLevel : StateOwner.ArmorCardData.Value.CurrentLevel;
            var cardPoints = StateOwner.FLAG_IsWeaponCard ? StateOwner.WeaponCardData.Value.CurrentPoints : StateOwner.ArmorCardData.Value.CurrentPoints;
            // Armor cards have no weapon type, so WeaponType.None is used; cardType is read again
            // only in the weapon branches below.
            var cardType = StateOwner.FLAG_IsWeaponCard ? StateOwner.WeaponCardData.Value.Type : WeaponType.None;
            var cardRarity = StateOwner.FLAG_IsWeaponCard ? StateOwner.WeaponCardData.Value.RarityType : StateOwner.ArmorCardData.Value.WarriorBelong.GetArmorDescription(StateOwner.ArmorCardData.Value.Type).Rarity;
            // Weapon cards show the sprite of the skin currently set for that weapon type, looked
            // up by cardType in the player's progress.
            var sprite = StateOwner.FLAG_IsWeaponCard ? ObjectsFactory.Instance.SPRITE_GetGun(ProfManager.Instance.DataGameProgress.CurrentSettedSkins[cardType]) : StateOwner.ArmorCardData.Value.WarriorBelong.GetArmorDescription(StateOwner.ArmorCardData.Value.Type).CardSprite;
            StateOwner.WeaponImgContainer.sprite = sprite;
            // Unowned cards draw the sprite in black; owned cards keep its own colors.
            StateOwner.WeaponImgContainer.color = StateOwner.FLAG_OwnCard ? Color.white : Color.black;

            //weapon fixing
            if (!StateOwner.FLAG_IsWeaponCard)
            {
                // Armor images get a fixed layout: local y becomes 0.34 and height becomes 2,
                // while x, z and width are kept.
                var rtrans = StateOwner.WeaponImgContainer.rectTransform;
                rtrans.rotation = new Quaternion(0, 0, 0, 0);
                rtrans.localPosition = new Vector3(rtrans.localPosition.x, 0.34f, rtrans.localPosition.z);
                rtrans.sizeDelta = new Vector2(rtrans.sizeDelta.x, 2f);
            }

            StateOwner.CardRarManager.ShowCard(cardRarity, StateOwner.FLAG_OwnCard);

            // Level is shown one-based, so CurrentLevel 0 displays as 1; for unowned cards this
            // text is overwritten just below with a different label.
            StateOwner.LevelTypeTxt.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][7] + " " + (level + 1);
            if (!StateOwner.FLAG_OwnCard)
            {
                StateOwner.LevelTypeTxt.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][30] + " " + (level + 1);
                // The title comes from the weapon's GunNameID or from the armor description's
                // SetNameID, both indexes into the current language's table.
                StateOwner.NotOwn_titleCard.text = StateOwner.FLAG_IsWeaponCard  ? Localizator.LocalizationDictionary[Settings.CurrentLanguage][StateOwner.WeaponCardData.Value.Type.GetWeaponData().GunNameID]  
                                                                            : Localizator.LocalizationDictionary[Settings.CurrentLanguage][StateOwner.ArmorCardData.Value.WarriorBelong.GetArmorDescription(StateOwner.ArmorCardData.Value.Type).SetNameID];
                StateOwner.NotOwn_foundDescr.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][31];
            }
       

            //buttons
            StateOwner.BtnInfo.SetData(Localizator.LocalizationDictionary[Settings.CurrentLanguage][32], new Pack());
            StateOwner.BtnSwitch.SetData(Localizator.LocalizationDictionary[Settings.CurrentLanguage][33], new Pack());
            StateOwner.BtnUse.SetData(Localizator.LocalizationDictionary[Settings.CurrentLanguage][34], new Pack());

            //progress
            int totalPoints = 0;
            CardWeaponDatabase.CurrencyPriceStruct[] currancePriceTask;
            if (StateOwner.FLAG_IsWeaponCard == true)
            {
                // Points needed for the next level and the currency price come from the weapon
                // type's data for this rarity and level, or, in the armor branch, from the
                // warrior's armor data.
                var data = cardType.GetCardLevelData(cardRarity, level);
                totalPoints = data.PointsNextLevel;
                currancePriceTask = data.CurrencyPrice;
            }
            else
            {
                var upgradeBtn = StateOwner.BtnUpgrade.GetComponent<RectTransform>();
                // Armor cards also move the upgrade button to local y -1.88 and set its height to
                // 0.9.
                upgradeBtn.localPosition = new Vector3(upgradeBtn.localPosition.x, -1.88f, upgradeBtn.localPosition.z);
                upgradeBtn.sizeDelta = new Vector2(upgradeBtn.sizeDelta.x, 0.9f);

                var data = StateOwner.ArmorCardData.Value.WarriorBelong.GetArmorCardLevelData(StateOwner.ArmorCardData.Value.Type, StateOwner.ArmorCardData.Value.CurrentLevel);
                totalPoints = data.PointsNextLevel;
                currancePriceTask = data.CurrencyPrice;
            }

            // Both strips share one fill ratio: 30 points of 60 gives 0.5 and the text "30/60". A
            // PointsNextLevel of 0 makes this float division Infinity, or NaN when points are also
            // 0, and it does not throw.
            var fill = (float)cardPoints / (float)totalPoints;
            StateOwner.ProgressStrip_Blue.fillAmount = fill;
            StateOwner.ProgressStrip_Green.fillAmount = fill;
            StateOwner.ProgressTxt.text = cardPoints + "/" + totalPoints;

            if (StateOwner.FLAG_OwnCard == true)
            {
                // Only owned cards give the upgrade button a price: the CurrencyPrice array is
                // passed as the Pack's single parameter.
                StateOwner.BtnUpgrade.SetData(Localizator.LocalizationDictionary[Settings.CurrentLanguage][35], new Pack() { Parameters = new object[] { currancePriceTask } });

                // Deactivating the not-own group runs inside a coroutine built by
                // Utils.FramedMethod and started on the card, not inline.
                StateOwner.StartCoroutine(Utils.Utils.FramedMethod(() =>{

                    StateOwner.AllComponentsForNotOwn.Each<GameObject>( (comp,count) => { comp.SetActive(false);} );
                }));
            }
            else
            {
                // Unowned cards hide the owned-card group the same way.
                StateOwner.StartCoroutine(Utils.Utils.FramedMethod(() =>{

                    StateOwner.AllComponentsForMyOwn.Each<GameObject>( (comp,count) => { comp.SetActive(false);} );
                }));
            }

            //check status for collect Benefit for card upgrade
            StateOwner.CardFLAG_readyToImprove = cardPoints >= totalPoints;

            // The readiness flag must be set before this switch, because Idle.Enabled reads it to
            // choose the strip and the upgrade marker. Equal counts count as ready, so 60 of 60 is
            // ready.
            GotoState<Idle>();
        }

        public override void Enabled(Pack data)
        {
        }
    }
}
