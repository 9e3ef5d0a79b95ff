/*
 * Fills in the card's visuals for one gift and then hands off to the AnimatedBringOn state.
 * Enabled(Pack) unpacks the object array built by the card's Idle state, switches on the chest
 * type in slot 0 and calls one of three builders. Armor and weapon cards go through
 * PrepareCardRarity to tint the frame and show the matching rarity image. The gold card tints
 * everything yellow and shows the gold sprite instead. Every builder passes the shared
 * commands-left reference on unchanged.
 */
using CardService = GiveCardChestScene.CardManager.CardController;
using Database;
using Database.Utils;
using eSavca.Observer;
using eSavca.Reference;
using eSavca.Utils;
using UnityEngine;

namespace GiveCardChestScene.CardManager.States
{
    internal class Builder : ABase_card
    {
        public Builder(CardService item)
            : base(item)
        { }

        public override void Disabled() { }

        public override void Enabled() { }

        public override void Enabled(Pack data)
        {
            #region [..Prepare..]
            // Slot 0 always holds the chest type, and the other slots shift by type. Armor and
            // weapon read the item type from slot 4, while gold reads its commands reference from
            // slot 2. A chest type outside these three cases builds nothing and leaves the state
            // where it is.
            var chestType = (CardChestType)((object[])data.Parameters)[0];
            switch (chestType)
            {
                case CardChestType.Armor:
                    var armorType = (DragonArmorType)((object[])data.Parameters)[4];
                    var quantity = (int)((object[])data.Parameters)[1];
                    var isNewCard = (bool)((object[])data.Parameters)[2];
                    var commsLeft = (Ref<int>)((object[])data.Parameters)[3];

                    BuildArmorCard(armorType, quantity, isNewCard, commsLeft);

                    break;
                case CardChestType.Weapon:
                    var wpnType = (WeaponType)((object[])data.Parameters)[4];
                    // Only the weapon layout has a sixth slot. It holds the rarity chosen by the
                    // caller, because weapon rarity is passed in rather than read from data.
                    var rarType = (WeaponRariryType)((object[])data.Parameters)[5];
                    var quant = (int)((object[])data.Parameters)[1];
                    var newCard = (bool)((object[])data.Parameters)[2];
                    var commsL = (Ref<int>)((object[])data.Parameters)[3];

                    BuildWeaponCard(wpnType, rarType, quant, newCard, commsL);

                    break;
                case CardChestType.Gold:
                    var goldQuantity = (int)((object[])data.Parameters)[1];
                    var commsGoldLeft = (Ref<int>)((object[])data.Parameters)[2];

                    BuildGoldCard(goldQuantity, commsGoldLeft);

                    break;
            }
            #endregion
        }

        #region [..Private Area..]

        private void BuildArmorCard(
            DragonArmorType armorType,
            int quantity,
            bool isNewCard,
            Ref<int> commsLeftRef)
        {
            // Armor descriptions are looked up for WarriorType.Bull, and the card's rarity comes
            // from that description.
            var armorData = DataUtils.GetArmorDescription(WarriorType.Bull, armorType);
            PrepareCardRarity(armorData.Rarity);

            StateOwner.Sprite_armor.gameObject.SetActive(true);
            StateOwner.Sprite_gun.gameObject.SetActive(false);

            StateOwner.Sprite_armor.sprite = armorData.CardSprite;
            // Clears the gold amount so no text is left from an earlier gold card; the gold
            // builder does the reverse and clears title and quantity.
            StateOwner.TField_gold_quantity.text = string.Empty;

            StateOwner.TField_title.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][armorData.SetNameID];
            // A quantity of 3 shows as "x3".
            StateOwner.TField_quantity.text = "x" + quantity;

            // The next state receives { isNewCard, commsLeftRef } in that order.
            GotoState<AnimatedBringOn>(new Pack
            {
                Parameters = new object[] { isNewCard, commsLeftRef }
            });
        }

        private void BuildWeaponCard(
            WeaponType weaponType,
            WeaponRariryType rarType,
            int quantity,
            bool isNewCard,
            Ref<int> commsLeftRef)
        {
            var weaponData = DataUtils.GetWeaponData(weaponType);
            // The card picture comes from the weapon type's default skin.
            var weaponSkinData = DataUtils.GetWeaponSkinData(DataUtils.GetDefaultSkin(weaponType));
            PrepareCardRarity(rarType);

            StateOwner.Sprite_armor.gameObject.SetActive(false);
            StateOwner.Sprite_gun.gameObject.SetActive(true);

            StateOwner.Sprite_gun.sprite = weaponSkinData.Sprite;
            StateOwner.TField_gold_quantity.text = string.Empty;

            StateOwner.TField_title.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][weaponData.GunNameID];
            StateOwner.TField_quantity.text = "x" + quantity;

            GotoState<AnimatedBringOn>(new Pack
            {
                Parameters = new object[] { isNewCard, commsLeftRef }
            });

        }

        private void BuildGoldCard(
            int quantity,
            Ref<int> commsLeftRef)
        {

            // Gold has no rarity, so every rarity sprite is tinted yellow and every rarity image
            // hidden instead of calling PrepareCardRarity.
            StateOwner.RaritySpritesToColor.Each((sprRender, count) => sprRender.color = Color.yellow);
            StateOwner.RarityImages.Each((faceData, count) => faceData.ImgGO.SetActive(false));
            StateOwner.GoldSpriteGO.SetActive(true);

            StateOwner.Sprite_armor.gameObject.SetActive(false);
            StateOwner.Sprite_gun.gameObject.SetActive(false);

            StateOwner.TField_quantity.text = string.Empty;
            StateOwner.TField_title.text = string.Empty;
            // A quantity of 250 shows as "+250".
            StateOwner.TField_gold_quantity.text = "+" + quantity;

            // Gold cards always pass false as the new-card flag.
            GotoState<AnimatedBringOn>(new Pack
            {
                Parameters = new object[] { false, commsLeftRef }
            });

        }

        /// <summary>
        /// Sets the frame tint from the rarity's configured color and shows only the rarity image
        /// whose type equals rarType. All other images are hidden, and so is the gold sprite, so a
        /// card reused after a gold card loses the gold look.
        /// </summary>
        private void PrepareCardRarity(WeaponRariryType rarType)
        {
            var colorCard = DataUtils.GetRarityProp(rarType).ColorRarity;
            StateOwner.RaritySpritesToColor.Each((sprRender, count) => sprRender.color = colorCard);
            StateOwner.RarityImages.Each((faceData, count) => faceData.ImgGO.SetActive(faceData.RarType == rarType));
            StateOwner.GoldSpriteGO.SetActive(false);
        }
        #endregion

    }

}
