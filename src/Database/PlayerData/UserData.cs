/*
 * Holds a player's profile data (weapon and armor card slots, owned and equipped weapon skins,
 * settings, a pending match reward and four chest slots) alongside runtime-only battle state, and
 * routes currency, XP and card changes through the FirebaseRDB singleton. Most changing methods
 * end with ProfManager.Save, while property setters and currency callbacks broadcast
 * DispatchedType events through ProfManager or GameStream so listeners can react. A chest moves
 * through the slots in order: AddChest fills the first free slot, LaunchTimingOpenChest starts the
 * single shared TimeStamper countdown, SpeedUpChest or InstantOpenByCrystals shorten or end it,
 * and OpenChest rolls gold, cards and a skin before emptying the slot. ResetNonSerializedData has
 * to run before OpenChest, because the temporary giveaway lists start as null.
 */
using UnityEngine;
using System;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using eSavca.Observer;
using Database.Utils;

namespace Database.PlayerData
{
    [Serializable]
    public class UserData
    {
        /// <summary>
        /// FactoryResetData overwrites this with a fixed string.
        /// </summary>
        public string GameVersion = string.Empty;
        /// <summary>
        /// Owned skins. AddSkinToCollection keeps this list free of duplicates, and
        /// ChangeWeaponSkin only equips skins found here.
        /// </summary>
        public List<WeaponSkinsType> UserCollection_WeaponsSkins = new List<WeaponSkinsType>();
        /// <summary>
        /// Equipped skin per weapon type, with one entry per weapon; a new choice replaces the old
        /// one.
        /// </summary>
        public Dictionary<WeaponType, WeaponSkinsType> CurrentSettedSkins = new Dictionary<WeaponType, WeaponSkinsType>();

        /// <summary>
        /// Swapped by index in SwitchWeaponCards; both indices must be within the list's count or
        /// the indexer throws.
        /// </summary>
        public List<int> CardWeaponSlot = new List<int>();
        /// <summary>
        /// Swapped by index in SwitchArmorCards, under the same index rule as CardWeaponSlot.
        /// </summary>
        public List<int> CardArmorSlot = new List<int>();
        /// <summary>
        /// A value of 1 turns screen aiming on in UserToGameSettings; any other value turns it off.
        /// </summary>
        public int SettTemp_UseScreenAim;
        /// <summary>
        /// Stored as an int and cast to Localizator.LanguageType. The default 2 only takes effect
        /// if that number is defined in the enum.
        /// </summary>
        public int SettTemp_CurrLanguage = 2;

        [NonSerialized]
        public int XP_byLevel;
        [NonSerialized]
        private int _goldHolder;
        [NonSerialized]
        public int TimeLeftInBattleOnLeave = 0;
        [NonSerialized]
        public PhotonPlayer[] PlayersData = null;
        [NonSerialized]
        private int _currentMagAmm = 0;
        [NonSerialized]
        private int _holdedBullets = 0;
        [NonSerialized]
        public int CurrentUsedCardIndex;
        /// <summary>
        /// This section relates on temporary collection of the reward 
        /// </summary>
        #region Temp Reward

        private PlayersChestBox[] _chestBoxes = new PlayersChestBox[4];

        /// <summary>
        /// Filled by OpenChest with merged weapon drops. It is null until ResetNonSerializedData
        /// creates it, and OpenChest clears it without a null check.
        /// </summary>
        [NonSerialized]
        public List<TempWeaponContent> TempChestGiveaway = null;
        /// <summary>
        /// Armor counterpart of TempChestGiveaway, with the same null-until-reset rule.
        /// </summary>
        [NonSerialized]
        public List<TempArmorContent> TempChestArmorGiveaway = null;
        /// <summary>
        /// Gold amount paid by the most recent OpenChest.
        /// </summary>
        [NonSerialized]
        public int TempChestGoldGiveaway = 0;
        [NonSerialized]
        public ChestBoxesType LastChestOpenedType = ChestBoxesType.None;
        /// <summary>
        /// Skin rolled by the latest OpenChest. It is not reset there, so when the skin search
        /// finds nothing it keeps the value from an earlier open.
        /// </summary>
        [NonSerialized]
        public WeaponSkinsType TempSkinGiveaway = WeaponSkinsType.None;
        public List<StepRewardData> StepRewards = new List<StepRewardData>();
        /// <summary>
        /// Pending match reward. TakeReward pays it out and ClearReward zeroes it in every case.
        /// </summary>
        public RewardData TempReward = new RewardData();

        #endregion

        /// <summary>
        /// Int-keyed counters, replaced with empty dictionaries by ResetNonSerializedData.
        /// </summary>
        [NonSerialized]
        public Dictionary<int, int> DeathsStatistic = new Dictionary<int, int>();
        [NonSerialized]
        public Dictionary<int, int> KillStatistic = new Dictionary<int, int>();

        /// <summary>
        /// Swaps two weapon card slot entries and saves. Equal indices leave the list unchanged but
        /// still trigger a save.
        /// </summary>
        public void SwitchWeaponCards(int cardIndex1, int cardIndex2)
        {
            var temp = CardWeaponSlot[cardIndex1];
            CardWeaponSlot[cardIndex1] = CardWeaponSlot[cardIndex2];
            CardWeaponSlot[cardIndex2] = temp;
            SingletonEObject<ProfManager>.Instance.Save();
        }

        /// <summary>
        /// Swaps two armor card slot entries and saves; the swap touches CardArmorSlot only.
        /// </summary>
        public void SwitchArmorCards(WarriorType warrior, int cardIndex1, int cardIndex2)
        {
            var temp = CardArmorSlot[cardIndex1];
            CardArmorSlot[cardIndex1] = CardArmorSlot[cardIndex2];
            CardArmorSlot[cardIndex2] = temp;
            SingletonEObject<ProfManager>.Instance.Save();
        }

        /// <summary>
        /// Copies the stored int settings into the global Settings. A language number not defined
        /// in the enum leaves Settings.CurrentLanguage as it was.
        /// </summary>
        public void UserToGameSettings()
        {
            if (Localizator.LanguageType.IsDefined(typeof(Localizator.LanguageType), SettTemp_CurrLanguage))
            {
                Settings.CurrentLanguage = (Localizator.LanguageType)SettTemp_CurrLanguage;
            }
            Settings.UseScreenAiming = SettTemp_UseScreenAim == 1;
        }

        /// <summary>
        /// Starts a callback-based currency transaction on FirebaseRDB with a signed amount;
        /// InstantOpenByCrystals, for example, passes the negated crystal fee to pay it. A value of
        /// zero returns at once with no transaction, so successAction is never called for zero.
        /// </summary>
        public void AddCurrency(CurrencyType currencyType, int value, System.Action successAction = null)
        {
            if (value == 0) { return; }
            System.Action<bool> addCurrBack = (bool result) =>
                {
                    if (result == true)
                    {
                        if (successAction != null)
                        {
                            successAction();
                        }
                        // On success, broadcasts the currency type and its new total from
                        // FirebaseRDB.UserCurrency so listeners can refresh.
                        SingletonEObject<ProfManager>.Instance.DispatchEvent(new ERespond(DispatchedType.UserData_OnCurrencyValue, new Pack { Parameters = new object[] { currencyType, SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserCurrency[currencyType] } }));
                    }
                    else
                    {
                        /// NOT ENOUGH GOLD
                        var alertMsgType = AlertMsgType.NotEnoughGold;
                        // Picks the alert text per currency; any other type, such as Reputation,
                        // keeps the NotEnoughGold message.
                        switch (currencyType)
                        {
                            case CurrencyType.Gold:
                                alertMsgType = AlertMsgType.NotEnoughGold;
                                break;
                            case CurrencyType.Crystals:
                                alertMsgType = AlertMsgType.NotEnoughCrystals;
                                break;
                        }
                        eSavca.EventSystem.Streams.GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_AlertMsg,
                            new Pack { Parameters = new object[] { Settings.AlertMessages[alertMsgType].Value } });
                    }
                };

            SingletonEMonoBehaviour<FirebaseRDB>.Instance.LaunchCurrencyTransaction(currencyType, value, addCurrBack);
        }

        /// <summary>
        /// Reputation is read from FirebaseRDB.Rating, and every other type is read from
        /// UserCurrency.
        /// </summary>
        public int GetCurrency(CurrencyType currType)
        {
            if (currType == CurrencyType.Reputation)
            {
                return SingletonEMonoBehaviour<FirebaseRDB>.Instance.Rating;
            }
            else
            {
                return SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserCurrency[currType];
            }
        }

        #region CHESTs

        /// <summary>
        /// Pays out TempReward only when giveItToUser is true, then clears it and saves once in
        /// either case, so false discards the reward. The XP result is ignored, zero gold or
        /// crystals are skipped inside AddCurrency, and Reputation is cleared here but not paid.
        /// </summary>
        public void TakeReward(bool giveItToUser = true)
        {
            if (giveItToUser == true)
            {
                SingletonEMonoBehaviour<FirebaseRDB>.Instance.LaunchXPTransaction(TempReward.XP, (bool resutl) => { });
                AddCurrency(CurrencyType.Gold, TempReward.Currency[CurrencyType.Gold]);
                AddCurrency(CurrencyType.Crystals, TempReward.Currency[CurrencyType.Crystals]);
                // Passes save as false because the Save below covers it. AddChest's result is not
                // checked, so when all four slots are taken the chest is not stored.
                AddChest(TempReward.Chest, false);
            }
            ClearReward();
            SingletonEObject<ProfManager>.Instance.Save();
        }

        /// <summary>
        /// Rebroadcasts the current total of one currency without changing it, using the same event
        /// as a successful AddCurrency.
        /// </summary>
        public void ShareCurrency(CurrencyType currencyType)
        {
            SingletonEObject<ProfManager>.Instance.DispatchEvent(new ERespond(DispatchedType.UserData_OnCurrencyValue, new Pack { Parameters = new object[] { currencyType, SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserCurrency[currencyType] } }));
        }

        /// <summary>
        /// Puts TempReward back to neutral: not a winner, no chest, zero XP and zero Gold, Crystals
        /// and Reputation.
        /// </summary>
        private void ClearReward()
        {
            TempReward.YouAreAWinner = false;
            TempReward.Chest = ChestBoxesType.None;
            TempReward.Currency[CurrencyType.Gold] = 0;
            TempReward.Currency[CurrencyType.Crystals] = 0;
            TempReward.Currency[CurrencyType.Reputation] = 0;
            TempReward.XP = 0;
        }

        /// <summary>
        /// Places a chest in the first empty slot: with slots [A, null, B, null] it goes into slot
        /// 1. When all slots are taken it returns false and changes nothing; None returns true
        /// without adding anything.
        /// </summary>
        public bool AddChest(ChestBoxesType type, bool save = true)
        {
            if (type == ChestBoxesType.None) { return true; }
            var count = -1;
            foreach (var chestBox in _chestBoxes)
            {
                count++;
                if (chestBox == null)
                {
                    Database.ChestBoxDatabase.ChestBoxStruct data = DataUtils.GetChestBoxData(type);
                    _chestBoxes[count] = new PlayersChestBox()
                    {
                        ChestData = DataUtils.GetChestBoxData(type),
                        CurrentMode = ChestBox.ChestModeType.Idle
                    };
                    // TakeReward passes save as false and saves once afterwards itself.
                    if (save) { SingletonEObject<ProfManager>.Instance.Save(); }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Starts opening the chest at slotNr by resetting the shared TimeStamper countdown, adding
        /// that chest's TimeToOpen seconds and switching its mode. Only one chest can count down at
        /// a time: if any slot is already in TimingCountDown, an alert is shown and false is
        /// returned. slotNr must hold a chest.
        /// </summary>
        public bool LaunchTimingOpenChest(int slotNr)
        {
            foreach (var chest in _chestBoxes)
            {
                if (chest != null && chest.CurrentMode == ChestBox.ChestModeType.TimingCountDown)
                {
                    eSavca.EventSystem.Streams.GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_UI_AlertMsg,
                        new Pack { Parameters = new object[] { Settings.AlertMessages[AlertMsgType.NotAllowBoxOpen].Value } });
                    return false;
                }
            }
            global::Utils.TimeStamper.ResetCountDown();
            global::Utils.TimeStamper.AddSeconds(_chestBoxes[slotNr].ChestData.TimeToOpen);

            ChangeChestMode(slotNr, ChestBox.ChestModeType.TimingCountDown);
            return true;
        }

        /// <summary>
        /// Sets the mode and saves; the slot must hold a chest.
        /// </summary>
        public void ChangeChestMode(int slot, ChestBox.ChestModeType modeType)
        {
            _chestBoxes[slot].CurrentMode = modeType;
            SingletonEObject<ProfManager>.Instance.Save();
        }

        /// <summary>
        /// Takes the chest's TimeSpeedUp seconds off the single shared TimeStamper countdown. The
        /// slot only decides which chest's TimeSpeedUp value is used.
        /// </summary>
        public void SpeedUpChest(int slot)
        {
            global::Utils.TimeStamper.AddSeconds(-1 * _chestBoxes[slot].ChestData.TimeSpeedUp);
            SingletonEObject<ProfManager>.Instance.Save();
        }

        /// <summary>
        /// Finds the slot in TimingCountDown and applies its TimeSpeedUp. If several slots match,
        /// the last one wins; if none match, slot stays 0.
        /// </summary>
        public void SpeedUpChest()
        {
            int slot = 0;
            _chestBoxes.Each((chest, count) =>
                {
                    if (chest != null && chest.CurrentMode == ChestBox.ChestModeType.TimingCountDown) { slot = count; }
                });
            global::Utils.TimeStamper.AddSeconds(-1 * _chestBoxes[slot].ChestData.TimeSpeedUp);
            SingletonEObject<ProfManager>.Instance.Save();
        }

        /// <summary>
        /// Request to open chest by itself on UI
        /// </summary>
        /// <param name="slot">Slot in which chest lyes down, for adding temp reward</param>
        public void OpenChest(int slot, ChestBoxesType chestType = ChestBoxesType.None)
        {
            // Both lists must already exist (ResetNonSerializedData creates them). Clearing them
            // drops the results of the previous open.
            TempChestGiveaway.Clear();
            TempChestArmorGiveaway.Clear();
            TempChestGoldGiveaway = 0;
            // A slot of -1 opens a chest described only by chestType. Otherwise the slot's own
            // chest data is used throughout, and chestType only feeds the unused chestData lookup.
            LastChestOpenedType = slot == -1 ? chestType : _chestBoxes[slot].ChestData.Type;

            var dataBase = (CardWeaponDatabase)SingletonObject<Factory.ObjectsFactory>.Instance.GetDatabase(DatabaseType.CardWeapon);
            var dataBaseArmor = (CardArmorDatabase)SingletonObject<Factory.ObjectsFactory>.Instance.GetDatabase(DatabaseType.CardArmor);
            float newCardProcent = 1 * 100f;
            // Player level derived from XP. Card and skin picks below require MinUserLevel to be
            // strictly below this value.
            int userLevel = DataUtils.GetLevelDataByXP(SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserXP).LevelNumber;

            ChestBoxDatabase.ChestBoxStruct chestData = DataUtils.GetChestBoxData(chestType);

            if (slot != -1)
            {
                TempChestGoldGiveaway = _chestBoxes[slot].ChestData.GoldQuantity;
            }
            else
            {
                TempChestGoldGiveaway = chestData.GoldQuantity;
            }
			
			// Gold is paid immediately through AddCurrency; a GoldQuantity of zero is skipped
			// there.
			AddCurrency(CurrencyType.Gold, TempChestGoldGiveaway);

            ChestBoxDatabase.ChestRewardCardStruct[] rewardCards = slot == -1 ? chestData.Cards : _chestBoxes[slot].ChestData.Cards;
            // Each card pack asks for CardQuantity cards of one rarity. Every card is drawn
            // separately, and identical results are merged into one entry.
            rewardCards.Each((cardPack, count) =>
                {
                for (int i = 0; i < cardPack.CardQuantity; i++)
                {
                    bool isThisNewCards = UnityEngine.Random.Range(0f, 100f) <= newCardProcent;
                    bool proccessActive = false;
                    bool hasRarity = false;
                    /// Determines whether player dont have such card with current Rarity
                    /// Avoid to give them reward
                    SingletonEMonoBehaviour<FirebaseRDB>.Instance.AllCardsWeapon.Each((myCard, myCardCount) =>
                        {
                            if (myCard.RarityType == cardPack.CardRarityType)
                            {
                                hasRarity = true;
                            }
                        });

                    // Rarity of each owned armor card is looked up through the Bull warrior's
                    // armor description.
                    SingletonEMonoBehaviour<FirebaseRDB>.Instance.AllCardsArmors.Each((myCard, myCardCount) =>
                        {
                            if (DataUtils.GetArmorDescription(WarriorType.Bull, myCard.Type).Rarity == cardPack.CardRarityType)
                            {
                                hasRarity = true;
                            }
                        });
                    /// New Cards may drop
                    if (!hasRarity)
                    {
                        // With no owned card of this rarity, a pick the player does not own is
                        // still accepted in the draw below.
                        isThisNewCards = true;
                    }
                    /// Determines whether chest itselfs contains such kind of card on current rarity
                    /// If it doesnt - no need to execute random search!!!!!
                    bool hasInDatabase = false;
                    // Checks that at least one weapon, or Bull armor entry, of this rarity is
                    // unlocked at the player's level. It uses the same strict MinUserLevel test as
                    // the draw, so the retry loop has something it can accept.
                    dataBase.Data.Each((dataBCard, nn) =>
                        {
                            for (int n = 0; n < dataBCard.RarityProprietes.Length; n++)
                            {
                                if (dataBCard.RarityProprietes[n].WeaponRarity == cardPack.CardRarityType && dataBCard.RarityProprietes[n].MinUserLevel < userLevel)
                                {
                                    hasInDatabase = true;
                                    break;
                                }
                            }
                        });

                    dataBaseArmor.Data.Each((dataBCard, nn) =>
                    {
                        if (dataBCard.WarriorType == WarriorType.Bull)
                        {
                            var armors = dataBCard.AllArmor;
                            for (int n = 0; n < armors.Length; n++)
                            {
                                if (armors[n].Rarity == cardPack.CardRarityType && armors[n].MinUserLevel < userLevel)
                                {
                                    hasInDatabase = true;
                                    break;
                                }
                            }
                        }
                    });

                    if (hasInDatabase == false)
                    {
                        /// NO need to execute random calc., Just break to next card pack
                        break;
                    }

                    // Retries random picks until one is accepted. Each try chooses the weapon or
                    // the armor table at random, then a random entry and a random variant of it;
                    // picks of the wrong rarity or still locked by level are discarded.
                    while (proccessActive == false)
                    {
                        int weaponOrArmorStacksLogic = UnityEngine.Random.Range(0, 2);
                        if (weaponOrArmorStacksLogic == 0)
                        {
                            /// takes random card from chest drop possibility
                            int cardNumber = UnityEngine.Random.Range(0, dataBase.Data.Length);
                            var randomCard = dataBase.Data[cardNumber].RarityProprietes[UnityEngine.Random.Range(0, dataBase.Data[cardNumber].RarityProprietes.Length)];

                            /// Determines whether this card rarity equal to cardpack rarity, 
                            /// If not - retry to pick random from database card again
                            if (randomCard.WeaponRarity == cardPack.CardRarityType && userLevel > randomCard.MinUserLevel)
                            {
                                /// Determined whether player already have that one card
                                bool alreadyHave = false;
                                SingletonEMonoBehaviour<FirebaseRDB>.Instance.AllCardsWeapon.Each((myCard, myCardCounter) =>
                                    {
                                        if (myCard.RarityType == randomCard.WeaponRarity && myCard.Type == dataBase.Data[cardNumber].WeaponType)
                                        {
                                            alreadyHave = true;
                                        }
                                    });

                                /// This means that current choosen card is to drop from Chest!!
                                if (alreadyHave == true || (!alreadyHave && isThisNewCards == true))
                                {
                                    /// Stop current process!
                                    proccessActive = true;

                                    /// fill chestGiveAway dictionary
                                    bool dicUpdated = false;
                                    // Merges with an existing entry of the same weapon type and
                                    // rarity: two identical drops end up as one entry with
                                    // Quantity 2.
                                    TempChestGiveaway.Each((itemDic, itemCount) =>
                                        {
                                            if (itemDic.WeaponType == dataBase.Data[cardNumber].WeaponType &&
                                                 itemDic.RarType == randomCard.WeaponRarity)
                                            {
                                                /// Item intanced has this one type already, just get card quantity
                                                /// to accure this item quantity
                                                itemDic.Quantity++;
                                                dicUpdated = true;
                                            }
                                        });
                                    if (dicUpdated == false)
                                    {
                                        TempChestGiveaway.Add(new TempWeaponContent() { WeaponType = dataBase.Data[cardNumber].WeaponType, RarType = randomCard.WeaponRarity, Quantity = 1 });
                                    }
                                }
                            }
                        }
                        else
                        {
                            int cardNumber = UnityEngine.Random.Range(0, dataBaseArmor.Data.Length);
                            var randomCard = dataBaseArmor.Data[cardNumber].AllArmor[UnityEngine.Random.Range(0, dataBaseArmor.Data[cardNumber].AllArmor.Length)];
                            // Same rarity and strict level test as the weapon branch, applied to a
                            // random armor piece from any table entry.
                            if (randomCard.Rarity == cardPack.CardRarityType && userLevel > randomCard.MinUserLevel)
                            {
                                /// Determined whether player already have that one card
                                bool alreadyHave = false;
                                SingletonEMonoBehaviour<FirebaseRDB>.Instance.AllCardsArmors.Each((myCard, myCardCounter) =>
                                {
                                    var armorDescr = DataUtils.GetArmorDescription(WarriorType.Bull, myCard.Type);
                                    if (myCard.Type == randomCard.ArmorType)
                                    {
                                        alreadyHave = true;
                                    }
                                });
                                /// This means that current choosen card is to drop from Chest!!
                                if (alreadyHave == true || (!alreadyHave && isThisNewCards == true))
                                {
                                    /// Stop current process!
                                    proccessActive = true;

                                    /// fill chestGiveAway dictionary
                                    bool dicUpdated = false;
                                    // Armor drops merge by ArmorType alone; rarity is not part of
                                    // the key.
                                    TempChestArmorGiveaway.Each((itemDic, itemCount) =>
                                    {
                                        if (itemDic.ArmorType == randomCard.ArmorType)
                                        {
                                            /// Item intanced has this one type already, just get card quantity
                                            /// to accure this item quantity
                                            itemDic.Quantity++;
                                            dicUpdated = true;
                                        }
                                    });
                                    if (dicUpdated == false)
                                    {
                                        TempChestArmorGiveaway.Add(new TempArmorContent() { ArmorType = randomCard.ArmorType, Quantity = 1 });
                                    }
                                }
                            }
                        }
                    }
                }
            });

            /// ДЕЛАЕМ ВЫДАЧУ ВСЕХ КАРТ
            string toDelete = string.Empty;
            // Grants each merged weapon entry through FirebaseRDB and stores AddWeaponCard's
            // return value in NewCard.
            TempChestGiveaway.Each((item, count) =>
            {
                item.NewCard = SingletonEMonoBehaviour<FirebaseRDB>.Instance.AddWeaponCard(item.WeaponType, item.RarType, item.Quantity, false);
                toDelete = toDelete + "--- WEAPON: x" + item.Quantity + " " + item.WeaponType + "(" + item.RarType + ")\n";
            });

            // Every armor drop is granted to the Bull warrior, and AddArmorCard's return value is
            // stored in NewCard.
            TempChestArmorGiveaway.Each((item, count) =>
            {
                item.NewCard = SingletonEMonoBehaviour<FirebaseRDB>.Instance.AddArmorCard(WarriorType.Bull, item.ArmorType, item.Quantity);
                toDelete = toDelete + "--- ARMOR: x" + item.Quantity + " " + item.ArmorType + "\n";
            });

            /// ДЕЛАЕМ ВЫДАЧУ РАНДОМ СКИНА ОРУЖИЯ
            if (UnityEngine.Random.Range(0f, 100f) <= 100)
            {
                /// Choosing random color
                float randomizerValueFloat = UnityEngine.Random.Range(0f, 100f);
                int randCardNumber = 0;

                var rarityProps = (RaritySkinsPropsDatabase)SingletonObject<Factory.ObjectsFactory>.Instance.GetDatabase(DatabaseType.RaritySkinProps);
                float summer = 0f;
                WeaponSkinRarityType rarType = WeaponSkinRarityType.None;

                // Picks the skin rarity by cumulative ProcDrop. With drops of 60, 30 and 10 and a
                // roll of 72, the running sum passes 60 and then reaches 90, so the second rarity
                // is chosen. The first match sticks; a roll above the total of all ProcDrop values
                // leaves rarType as None.
                rarityProps.Data.Each((rarItem, count) =>
                {
                    summer += rarItem.ProcDrop;
                    if (randomizerValueFloat <= summer && rarType == WeaponSkinRarityType.None)
                    {
                        rarType = rarItem.Type;
                    }

                });

                /// Searching for random card
                var skinsDB = (WeaponSkinsDatabase)SingletonObject<Factory.ObjectsFactory>.Instance.GetDatabase(DatabaseType.GunSkins);
                bool cardDefined = false;
                int cnt = 0;
                // Searches randomly for an unlocked skin of rarType and gives up after 1001 tries.
                // In that case no skin is granted and TempSkinGiveaway keeps its earlier value.
                while (cardDefined == false)
                {
                    randCardNumber = UnityEngine.Random.Range(0, skinsDB.Data.Length);
                    int rand = UnityEngine.Random.Range(0, skinsDB.Data[randCardNumber].SkinsCollection.Length);
                    if (skinsDB.Data[randCardNumber].SkinsCollection[rand].SkinRarity == rarType && skinsDB.Data[randCardNumber].SkinsCollection[rand].MinUserLevel < userLevel)
                    {
                        /// Wd got it !!!!!!!!!!!
                        cardDefined = true;
                        TempSkinGiveaway = skinsDB.Data[randCardNumber].SkinsCollection[rand].SkinType;
                        // Saves immediately. A skin already owned is not added again but is still
                        // reported through TempSkinGiveaway.
                        AddSkinToCollection(TempSkinGiveaway, true);
                        toDelete = toDelete + "--- SKIN: " + TempSkinGiveaway + "\n";
                    }
                    cnt++;
                    if (cnt > 1000)
                        cardDefined = true;
                }
            }

            // Empties the opened slot and saves; with slot -1, only the save happens.
            RemoveChestAtSlot(slot);
        }

        /// <summary>
        /// Spends the chest's CrystalFee. Only when the transaction succeeds does it reset the
        /// countdown, broadcast Global_TimingRefresh and call onSuccessAction; it does not open the
        /// chest or change its slot itself.
        /// </summary>
        public void InstantOpenByCrystals(int slot, System.Action onSuccessAction)
        {
            AddCurrency(CurrencyType.Crystals, _chestBoxes[slot].ChestData.CrystalFee * -1, () =>
                {
                    global::Utils.TimeStamper.ResetCountDown();
                    eSavca.EventSystem.Streams.GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_TimingRefresh);
                    onSuccessAction();
                });
        }

        /// <summary>
        /// Returns null for an empty slot.
        /// </summary>
        public PlayersChestBox GetChestAtSlot(int slotCount)
        {
            return _chestBoxes[slotCount];
        }

        /// <summary>
        /// True as soon as one of the four slots is null.
        /// </summary>
        public bool HasEmptyChestSlot()
        {
            foreach (var chest in _chestBoxes)
            {
                if (chest == null)
                {
                    return true;
                }
            }
            return false;
        }

        private void RemoveChestAtSlot(int slot)
        {
            if (slot != -1)
            {
                _chestBoxes[slot] = null;
            }
            SingletonEObject<ProfManager>.Instance.Save();

        }
        #endregion

        #region SKINS

        /// <summary>
        /// Adds a skin only once. Duplicates are ignored, but the save still happens when save is
        /// true.
        /// </summary>
        public void AddSkinToCollection(WeaponSkinsType skin, bool save = true)
        {
            if (!UserCollection_WeaponsSkins.Contains(skin))
            {
                UserCollection_WeaponsSkins.Add(skin);
            }
            if (save) { SingletonEObject<ProfManager>.Instance.Save(); }
        }

        /// <summary>
        /// Equips only owned skins, replacing any skin set earlier for that weapon. An unowned skin
        /// is logged and ignored without saving.
        /// </summary>
        public void ChangeWeaponSkin(WeaponType weaponType, WeaponSkinsType skin)
        {
            if (!UserCollection_WeaponsSkins.Contains(skin))
            {
                Debug.Log("No such skin:" + skin);
                return;
            }
            CurrentSettedSkins[weaponType] = skin;
            SingletonEObject<ProfManager>.Instance.Save();
        }

        #endregion

        /// <summary>
        /// Clears runtime data, stamps GameVersion with a fixed string and empties TempReward. It
        /// does not save by itself.
        /// </summary>
        public void FactoryResetData()
        {
            ResetNonSerializedData();
            GameVersion = "V9.4";
            ClearReward();
        }


        /// <summary>
        /// Replaces the statistics dictionaries and giveaway lists with new empty ones and zeroes
        /// the ammo backing fields directly, so no ammo events fire. TempChestGoldGiveaway,
        /// TempSkinGiveaway and the chest slots are left untouched.
        /// </summary>
        internal void ResetNonSerializedData()
        {
            DeathsStatistic = new Dictionary<int, int>();
            KillStatistic = new Dictionary<int, int>();
            PlayersData = null;
            _currentMagAmm = 0; ;
            _holdedBullets = 0;
            _currentMagAmm = 0;
            TempChestGiveaway = new List<TempWeaponContent>();
            TempChestArmorGiveaway = new List<TempArmorContent>();
        }

        #region PROPERTIES



        /// <summary>
        /// Every assignment broadcasts UserData_OnTempCurrencyValue with Gold and the new amount,
        /// even when the value is unchanged.
        /// </summary>
        public int GOLD_byLevel
        {
            get { return _goldHolder; }
            set
            {
                _goldHolder = value;
                SingletonEObject<ProfManager>.Instance.DispatchEvent(new ERespond(DispatchedType.UserData_OnTempCurrencyValue, new Pack { Parameters = new object[] { CurrencyType.Gold, _goldHolder } }));
            }
        }

        /// <summary>
        /// Every assignment broadcasts UserData_CurrentMagazAmmu with the new count.
        /// </summary>
        public int CurrentMagazineAmmunition
        {
            get { return _currentMagAmm; }
            set
            {
                _currentMagAmm = value;
                SingletonEObject<ProfManager>.Instance.DispatchEvent(new ERespond(DispatchedType.UserData_CurrentMagazAmmu, _currentMagAmm));
            }
        }

        /// <summary>
        /// Every assignment broadcasts UserData_TotalAmmu with the new count.
        /// </summary>
        public int CurrentHoldedBullets
        {
            get { return _holdedBullets; }
            set
            {
                _holdedBullets = value;
                SingletonEObject<ProfManager>.Instance.DispatchEvent(new ERespond(DispatchedType.UserData_TotalAmmu, _holdedBullets));
            }
        }

        #endregion
    }

    /// <summary>
    /// Shared by weapon and armor drop entries. Quantity counts merged copies, and NewCard holds
    /// what FirebaseRDB returned when the card was granted.
    /// </summary>
    public class TempCardContent
    {
        [NonSerialized]
        public int Quantity = 0;
        [NonSerialized]
        public bool NewCard = false;

    }

    /// <summary>
    /// Weapon drop entry, which OpenChest merges by weapon type and rarity.
    /// </summary>
    public class TempWeaponContent : TempCardContent
    {
        [NonSerialized]
        public WeaponRariryType RarType = WeaponRariryType.None;
        [NonSerialized]
        public WeaponType WeaponType = WeaponType.None;
    }

    /// <summary>
    /// Armor drop entry, which OpenChest merges by ArmorType only.
    /// </summary>
    public class TempArmorContent : TempCardContent
    {
        [NonSerialized]
        public DragonArmorType ArmorType = DragonArmorType.None;
    }
}
