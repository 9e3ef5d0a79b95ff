/*
 * Fills the detail view for an armor card. The set description and the current level data are
 * looked up directly by warrior and armor type, with no search loop. The view shows the sprite,
 * the set name, the level and the progress. The first buff row is always Stamina. The second row
 * is whichever other buff property holds the largest value, found by reflection and labelled
 * through a small map of localization keys. The upgrade button follows the same points, gold and
 * crystals rule as the weapon view, and the state then moves to Idle.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using Database;
using Database.PlayerData;
using Database.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.States
{   //==========================================================
    internal class BuilderArmor : ABase_CardDetailed
    {
        public BuilderArmor(CardDetailed item) : base(item) {}
        //----------------------------------------------------------
        public override void Disabled()
        {}
        //----------------------------------------------------------
        public override void Enabled()
        {
            Database.PlayerData.UserCard_ARMORS cardData = StateOwner.CardArmorReference.Value;

            Database.CardArmorDatabase.ArmorDescription armorDescData = DataUtils.GetArmorDescription(cardData.WarriorBelong, cardData.Type);
            Database.CardArmorDatabase.CardArmorLevelStruct levelData = DataUtils.GetArmorCardLevelData(cardData.WarriorBelong, cardData.Type, cardData.CurrentLevel);
            // The next-level buff defaults to zeros. It stays that way at the last level.
            Database.CardArmorDatabase.CardArmorBuffStruct nextLvlBuff = new Database.CardArmorDatabase.CardArmorBuffStruct();

            StateOwner.CardImg.sprite = armorDescData.CardSprite;
            StateOwner.WeaponTypeName.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][armorDescData.SetNameID];
            StateOwner.WeaponLevelField.text = (cardData.CurrentLevel + 1).ToString();

            // The armor path needs no lookup loop; the values come straight from levelData and
            // armorDescData.
            bool enoughCardsForUpdate = false;                                        
                // The last level in the data has no next one: no upgrade and no next-level bonus.
                bool hasNextLevel = cardData.CurrentLevel + 1 < armorDescData.Levels.Length;
                // Example: with 4 levels, CurrentLevel 3 is never upgradable. Level 1 with 20
                // points against 15 needed is upgradable.
                enoughCardsForUpdate = hasNextLevel && cardData.CurrentPoints >= levelData.PointsNextLevel;

                StateOwner.ProgressStrip_Blue.gameObject.SetActive(!enoughCardsForUpdate);
                StateOwner.ProgressStrip_Green.gameObject.SetActive(enoughCardsForUpdate);
                // The fill is current points over the points needed, so 6 of 12 fills half the
                // strip.
                StateOwner.ProgressStrip_Blue.fillAmount = StateOwner.ProgressStrip_Green.fillAmount = (float)cardData.CurrentPoints / (float)levelData.PointsNextLevel;
                StateOwner.ProgressTxt.text = cardData.CurrentPoints + "/" + levelData.PointsNextLevel;
                if(hasNextLevel)
                    nextLvlBuff = DataUtils.GetArmorCardLevelData(cardData.WarriorBelong, cardData.Type, cardData.CurrentLevel + 1).ArmorBuff;

            // The rarity comes from the set description, not from the player's card data.
            StateOwner.RarityManager.SetRarityImg(armorDescData.Rarity);

            // The buff is looked up by the description's ArmorType rather than by the card's Type.
            Database.CardArmorDatabase.CardArmorBuffStruct currBuff = DataUtils.GetArmorFinalBuffValue(cardData.WarriorBelong, armorDescData.ArmorType, cardData.CurrentLevel  );
           
                // Unlike the weapon view, the title is set on every Enabled.
                StateOwner.ArmorBuff_FirstBuff.Init( Localizator.LocalizationDictionary[Settings.CurrentLanguage][39] );
                // str stays null if no property other than Stamina is above -1; the second row is
                // then left as it was.
                PropertyInfo str = null;
                float maxVal = -1;
                
                // Every public property is read and cast to float, so a property of any other type
                // would throw an InvalidCastException.
                foreach(var field in currBuff.GetType().GetProperties())
                    if((float)field.GetValue(currBuff, null) > maxVal && field.Name != "Stamina") {
                        maxVal = (float)field.GetValue(currBuff, null);
                        str = field;
                    }

                if(str != null) {                                        
                    // Only these two property names have labels. Any other winner is titled
                    // "#err_01".
                    Dictionary<string, int> langVar = new Dictionary<string, int>
                    {
                        {"MoveSpeed", 40}, 
                        {"FlySpeed" , 41}
                    };

                    string nameBuff = "#err_01";
                    if(langVar.ContainsKey( str.Name )) nameBuff = Localizator.LocalizationDictionary[Settings.CurrentLanguage][ langVar[str.Name] ];
                    StateOwner.ArmorBuff_SecondBuff.Init( nameBuff );
                }
            

            if (enoughCardsForUpdate)
            {
                // The first row always shows Stamina, both now and at the next level.
                StateOwner.ArmorBuff_FirstBuff.SetData(currBuff.Stamina, nextLvlBuff.Stamina);

                if(str != null) {
                    // The same property, found by name, is read from both the current and the
                    // next-level buff.
                    StateOwner.ArmorBuff_SecondBuff.SetData( 
                        (float)currBuff.GetType().GetProperty(str.Name).GetValue(currBuff, null),
                        (float)nextLvlBuff.GetType().GetProperty(str.Name).GetValue(nextLvlBuff, null));
                }
            }
            else
            {
                // With no upgrade possible, both rows show only their current value.
                StateOwner.ArmorBuff_FirstBuff.SetData(currBuff.Stamina);
                if(str != null)
                    StateOwner.ArmorBuff_SecondBuff.SetData( (float)currBuff.GetType().GetProperty(str.Name).GetValue(currBuff, null) );
            }

            StateOwner.BtnUpgrade.SetData(Localizator.LocalizationDictionary[Settings.CurrentLanguage][35], new Pack { Parameters = new object[] { levelData.CurrencyPrice } } );
            // A price without a gold or crystals entry counts as 0 of that currency, so that check
            // passes.
            bool enoughStars = levelData.CurrencyPrice.Where( item => item.Currency == CurrencyType.Gold ).Select( item => item.Amount ).FirstOrDefault() <=
                                SingletonEObject<ProfManager>.Instance.DataGameProgress.GetCurrency(CurrencyType.Gold);
            bool enoughCurrency = levelData.CurrencyPrice.Where( item => item.Currency == CurrencyType.Crystals ).Select( item => item.Amount ).FirstOrDefault() <=
                                    SingletonEObject<ProfManager>.Instance.DataGameProgress.GetCurrency(CurrencyType.Crystals);
            StateOwner.BtnUpgrade.interactable = enoughCardsForUpdate && enoughStars && enoughCurrency;
            // The "not enough" button mirrors the upgrade button's interactable state.
            StateOwner.BtnNotEnought.gameObject.SetActive( !StateOwner.BtnUpgrade.interactable );                    

            // Idle takes over listening for the upgrade click.
            GotoState<Idle>();
        }
        //----------------------------------------------------------
        public override void Enabled(Pack data)
        {}
        //==========================================================
    }
}
