/*
 * Fills the weapon card detail view from the player's card data. It resolves the skin set for the
 * card's weapon type, and from that the sprite, gun data, skin data and skin rarity colour. It
 * then shows the image, the names and the level. The weapon card database is searched for the
 * entry matching the gun type and the card's rarity, which gives the points needed and the next
 * level's buff. That decides whether an upgrade is possible and what the progress strip shows. The
 * buff rows and the upgrade price come next. The upgrade button is interactable only with enough
 * points, gold and crystals. The state ends by moving to Idle.
 */
using System;
using System.Linq;
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using Database;
using Database.PlayerData;
using Database.Utils;

namespace MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.States
{   //==========================================================
    internal class Builder : ABase_CardDetailed
    {
        /// <summary>
        /// Buff titles are set once, at construction, and only for weapon cards, since only the
        /// weapon view uses these three rows.
        /// </summary>
        public Builder(CardDetailed item) : base(item) {
            if (StateOwner.FLAG_WeaponCard) {
                StateOwner.Buff_Dagame.Init(Localizator.LocalizationDictionary[Settings.CurrentLanguage][36]);
                StateOwner.Buff_SpeedAttack.Init(Localizator.LocalizationDictionary[Settings.CurrentLanguage][37]);
                StateOwner.Buff_BulletsAmount.Init( Localizator.LocalizationDictionary[Settings.CurrentLanguage][38]);
            }
        }
        //----------------------------------------------------------
        public override void Disabled()
        {}
        //----------------------------------------------------------
        public override void Enabled()
        {
            Database.PlayerData.UserCard_WEAPONS cardData = StateOwner.CardWeaponReference.Value;

            // The skin currently set for this card's weapon type decides the sprite, gun data and
            // skin data below.
            WeaponSkinsType gunType = SingletonEObject<ProfManager>.Instance.DataGameProgress.CurrentSettedSkins[cardData.Type];
            UnityEngine.Sprite         cardSprite = SingletonObject<Factory.ObjectsFactory>.Instance.SPRITE_GetGun(gunType);
            GunsDatabase.GunStruct     gunData = DataUtils.GetWeaponData(gunType);
            WeaponSkinsDatabase.SkinsStruct skinData = DataUtils.GetWeaponSkinData(gunType);
            RaritySkinsPropsDatabase.RaritySkinsStruct raritySkin = DataUtils.GetRaritySkinProp(skinData.SkinRarity);
            // The next-level buff defaults to zeros. It is replaced only when a matching entry has
            // a next level.
            CardWeaponDatabase.CardWeaponBuffStruct nextLvlBuff  = new CardWeaponDatabase.CardWeaponBuffStruct {
                AmountBulletAdding = 0,
                SpeedAttack = 0,
                Damage = 0
            };
            //---- set values ----

            StateOwner.CardImg.sprite = cardSprite;
            StateOwner.WeaponTypeName.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][gunData.GunNameID];
            StateOwner.WeaponSkinName.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][skinData.SkinNameID];
            StateOwner.SkinStrip.color = raritySkin.ColorRarity;
            // CurrentLevel is zero-based, so level index 0 is shown as "1".
            StateOwner.WeaponLevelField.text = (cardData.CurrentLevel + 1).ToString();

            // This stays false if no database entry matches both the gun type and the rarity. In
            // that case the strips and progress text are not updated.
            bool enoughCardsForUpdate = false;
            CardWeaponDatabase cardDatabase = (CardWeaponDatabase)SingletonObject<Factory.ObjectsFactory>.Instance.GetDatabase( DatabaseType.CardWeapon );
            // Each matching rarity entry overwrites the results, so the last match wins.
            cardDatabase.Data.Each( (dataCard, count) => {
                if(dataCard.WeaponType == gunData.Type)
                    for(int x = 0; x < dataCard.RarityProprietes.Length; x++)
                        if(dataCard.RarityProprietes[x].WeaponRarity == cardData.RarityType) {
                            // These are the points needed to leave the current level, read from
                            // that level's entry.
                            int maxCardsNeed = dataCard.RarityProprietes[x].Levels[cardData.CurrentLevel].PointsNextLevel;
                            // The last level in the data has no next one: no upgrade and no next-level bonus.
                            bool hasNextLevel = cardData.CurrentLevel + 1 < dataCard.RarityProprietes[x].Levels.Length;
                            // Example: with 3 levels, CurrentLevel 2 has no next level and is
                            // never upgradable. CurrentLevel 0 with 12 of 10 points is upgradable.
                            enoughCardsForUpdate = hasNextLevel && cardData.CurrentPoints >= maxCardsNeed;

                            StateOwner.ProgressStrip_Blue.gameObject.SetActive(!enoughCardsForUpdate);
                            StateOwner.ProgressStrip_Green.gameObject.SetActive(enoughCardsForUpdate);
                            // Example: 5 of 10 points fills half the strip. The blue strip shows
                            // while the points fall short and the green one once an upgrade is
                            // possible.
                            StateOwner.ProgressStrip_Blue.fillAmount = StateOwner.ProgressStrip_Green.fillAmount = (float)cardData.CurrentPoints / (float)maxCardsNeed;
                            StateOwner.ProgressTxt.text = cardData.CurrentPoints + "/" + maxCardsNeed;
                            if(hasNextLevel)
                                nextLvlBuff = dataCard.RarityProprietes[x].Levels[cardData.CurrentLevel + 1].WeaponBuff;
                        }
            });

            StateOwner.RarityManager.SetRarityImg(cardData.RarityType);

            // The current buff comes from a separate lookup, not from the database loop above.
            CardWeaponDatabase.CardWeaponBuffStruct currBuff  = DataUtils.GetFinalBuffValue( cardData.Type, cardData.RarityType, cardData.CurrentLevel  );
            // The "+gain" beside each value appears only when an upgrade is possible.
            if (enoughCardsForUpdate)
            {
                StateOwner.Buff_Dagame.SetData(currBuff.Damage, nextLvlBuff.Damage);
                StateOwner.Buff_SpeedAttack.SetData(currBuff.SpeedAttack, nextLvlBuff.SpeedAttack);
                StateOwner.Buff_BulletsAmount.SetData(currBuff.AmountBulletAdding, nextLvlBuff.AmountBulletAdding);
            }
            else
            {
                StateOwner.Buff_Dagame.SetData(currBuff.Damage);
                StateOwner.Buff_SpeedAttack.SetData(currBuff.SpeedAttack);
                StateOwner.Buff_BulletsAmount.SetData(currBuff.AmountBulletAdding);
            }

            CardWeaponDatabase.CardWeaponLevelStruct levelData = DataUtils.GetCardLevelData( cardData.Type, cardData.RarityType, cardData.CurrentLevel  );
            // The price list reaches the button as the first Pack parameter.
            StateOwner.BtnUpgrade.SetData(Localizator.LocalizationDictionary[Settings.CurrentLanguage][35], new Pack { Parameters = new object[] { levelData.CurrencyPrice } } );
            // If the price has no gold entry, FirstOrDefault yields the default amount, 0, so the
            // gold check passes.
            bool enoughStars = levelData.CurrencyPrice.Where( item => item.Currency == CurrencyType.Gold ).Select( item => item.Amount ).FirstOrDefault() <=
                                SingletonEObject<ProfManager>.Instance.DataGameProgress.GetCurrency(CurrencyType.Gold);
            // The crystals check works the same way, with a missing entry counting as 0.
            bool enoughCurrency = levelData.CurrencyPrice.Where( item => item.Currency == CurrencyType.Crystals ).Select( item => item.Amount ).FirstOrDefault() <=
                                    SingletonEObject<ProfManager>.Instance.DataGameProgress.GetCurrency(CurrencyType.Crystals);
            StateOwner.BtnUpgrade.interactable = enoughCardsForUpdate && enoughStars && enoughCurrency;
            // The "not enough" button appears whenever the upgrade button is not interactable.
            StateOwner.BtnNotEnought.gameObject.SetActive( !StateOwner.BtnUpgrade.interactable );                    

            // Idle wires up the upgrade click once the view is built.
            GotoState<Idle>();
        }
        //----------------------------------------------------------
        public override void Enabled(Pack data)
        {}
        //==========================================================
    }
}
