/*
 * Static lookups over the game's databases, each fetched from ObjectsFactory.Instance by
 * DatabaseType and cast to its concrete type, plus a player rating calculation. Most lookups scan
 * a Data array with the Each helper and keep the last matching row, so a missing key yields the
 * struct's default value rather than an error. Several methods chain: the rating uses
 * GetLevelDataByXP, GetWeaponData by skin goes through GetWeaponType, and the two buff methods sum
 * per-level rows up to a given level. No method caches a result; every call goes back to the
 * factory for the database.
 */
using System;
using eSavca.Observer;
using eSavca.Utils.Singletons;
using eSavca.Utils;
using Factory;
using UnityEngine;

namespace Database.Utils
{
    public static class DataUtils
    {
        /// <summary>
        /// Blends a score built from the user's Kills, Assists and Deaths tables and XP level with
        /// the stored user.Rating, and returns the floored average of the two.
        /// </summary>
        public static int CalculateCurrentUserRation()
        {
            FirebaseRDB user = SingletonEMonoBehaviour<FirebaseRDB>.Instance;

            // Each table is a nested key/value collection; for kills and assists every inner entry
            // adds outer key times inner value divided by inner key.
            float killRatio = 0f;
            user.Kills.Each((item, count) =>
            {
                item.Value.Each((victim, victimCount) =>
                {
                    // Multiplying by 1f first makes the whole expression float, so the division is
                    // not truncated as integer division.
                    killRatio += (1f * item.Key * victim.Value) / (victim.Key);
                });
            });

            float assRatio = 0f;
            user.Assists.Each((item, count) =>
            {
                item.Value.Each((victim, victimCount) =>
                {
                    assRatio += (1f * item.Key * victim.Value) / (victim.Key);
                });
            });

            float deathRatio = 0f;
            user.Deaths.Each((item, count) =>
            {
                item.Value.Each((killer, killerCount) =>
                {
                    // Unlike kills and assists, the divisor here is the outer key and the inner
                    // key is a multiplier.
                    deathRatio += (1f * killer.Key * killer.Value) / (item.Key);
                });
            });

            // With no recorded deaths the sum is 0, so it is replaced by 1 to keep the division
            // below finite and leave the numerator unscaled.
            deathRatio = deathRatio > 0f ? deathRatio : 1f;

            UserLevelData levelData = GetLevelDataByXP(user.UserXP);

            // Example: at LevelNumber 2 with assRatio 3, killRatio 2 and deathRatio 1, this is
            // floor(0.5 * 3 * 100 * (1 + 2) / 1) = 450; an assist counts a third as much as a
            // kill.
            int ration = Mathf.FloorToInt(((0.5f * (levelData.LevelNumber + 1) * 100 * (assRatio / 3 + killRatio)) / deathRatio));

            // The stored rating pulls the result halfway: with ration 450 and user.Rating 100,
            // floor(550 * 0.5) = 275.
            int ratingResult = Mathf.FloorToInt((ration + user.Rating) * 0.5f);

            return ratingResult;
        }

        /// <summary>
        /// Returns a Pack whose Parameters hold the XP and the maximum gold given to the killer of
        /// a player at the given level index, in that order, as boxed ints.
        /// </summary>
        public static Pack GetXpGoldByKillLevel(int level)
        {
            // This two-zero Pack is what comes back when level is not below the number of XP rows.
            Pack dataReturn = new Pack
            {
                Parameters = new object[] {0, 0}
            };
            
            XpProgressDatabase dataBase =
                (XpProgressDatabase) ObjectsFactory.Instance.GetDatabase(
                    DatabaseType.XpProgress);

            if (dataBase.Data.Length > level)
            {
                dataReturn = new Pack
                {
                    Parameters = new object[]
                    {
                        dataBase.Data[level].XP_giveOnDeath_toKiller,
                        dataBase.Data[level].Gold_Max_giveOnDeath
                    }
                };   
            }

            return dataReturn;
        }


        /// <summary>
        /// Extension on an XP total: finds the current level row plus the health and armor bonuses
        /// accumulated from every row already reached.
        /// </summary>
        public static UserLevelData GetLevelDataByXP(this int xpValue)
        {
            XpProgressDatabase dataBase =
                (XpProgressDatabase) ObjectsFactory.Instance.GetDatabase(
                    DatabaseType.XpProgress);

            int index = 0;
            int sumHP = 0;
            int sumArmor = 0;
            
            // Every row whose XPLimit the value meets moves index to one past that row, so with
            // ascending limits index ends at the first row not yet reached; bonuses are summed
            // over all matching rows.
            dataBase.Data.Each((item, count) =>
            {
                if (xpValue >= item.XPLimit)
                {
                    index = count + 1;
                    sumHP += item.Supl_Health;
                    sumArmor += item.Supl_Armor;
                }
            });

            // XP at or past the last limit would point past the array, so the last row is used
            // instead and LevelLeft becomes zero or negative.
            if (index >= dataBase.Data.Length)
            {
                index--;
            }

            // Example with limits 100, 300, 600 and xpValue 350: rows 0 and 1 match, index 2,
            // LevelNumber 3, LevelLength 300, LevelXP 50, LevelLeft 250, while Supl_Armor and
            // Supl_Health come from row 2, the level being worked toward.
            return new UserLevelData
            {
                LevelName = dataBase.Data[index].LevelName,
                LevelNumber = index + 1,
                Supl_Armor = dataBase.Data[index].Supl_Armor,
                Supl_Health = dataBase.Data[index].Supl_Health,
                LevelLength = dataBase.Data[index].XPLimit - (index > 0 ? dataBase.Data[index - 1].XPLimit : 0),
                LevelXP = xpValue - (index > 0 ? dataBase.Data[index - 1].XPLimit : 0),
                LevelLeft = dataBase.Data[index].XPLimit - (xpValue),
                Sum_Health = sumHP,
                Sum_Armor = sumArmor,
                Reward_Gold = dataBase.Data[index].Reward_Gold,
                Reward_Crystals = dataBase.Data[index].Reward_Crystal
            };
        }

        /// <summary>
        /// Linear scan of the map table; the last entry with a matching Type wins, and default is
        /// returned when none matches.
        /// </summary>
        public static GameMapDatabase.MapStruct GetMapData(MapGame type)
        {
            GameMapDatabase.MapStruct dataReturn = default;

            GameMapDatabase dataBase =
                (GameMapDatabase) ObjectsFactory.Instance.GetDatabase(
                    DatabaseType.MapProps);

            dataBase.Data.Each((dataMap, count) =>
            {
                if (dataMap.Type == type)
                {
                    dataReturn = dataMap;
                }
            });

            return dataReturn;
        }

        /// <summary>
        /// Hard-coded pairing of each weapon with its default skin; any weapon type not listed,
        /// including None, falls back to the AK47 default.
        /// </summary>
        public static WeaponSkinsType GetDefaultSkin(WeaponType weaponType)
        {
            switch (weaponType)
            {
                case WeaponType.AK47:
                    return WeaponSkinsType.AK47_default;
                case WeaponType.AWP:
                    return WeaponSkinsType.AWP_default;
                case WeaponType.Bazooka:
                    return WeaponSkinsType.BAZOOKA_default;
                case WeaponType.ShotGun:
                    return WeaponSkinsType.SHOTGUN_default;
            }

            return WeaponSkinsType.AK47_default;
        }
        
        /// <summary>
        /// Reverse lookup from a skin to the weapon whose SkinsCollection lists it; returns
        /// WeaponType.None when no weapon lists the skin, and the last weapon wins if several do.
        /// </summary>
        public static WeaponType GetWeaponType(WeaponSkinsType skinType)
        {
            WeaponSkinsDatabase dataBase =
                (WeaponSkinsDatabase) ObjectsFactory.Instance.GetDatabase(
                    DatabaseType.GunSkins);

            WeaponType weaponType = WeaponType.None;

            dataBase.Data.Each((item, count) =>
            {
                WeaponType weaponT = item.WeaponType;

                item.SkinsCollection.Each((skin, skinCount) =>
                {
                    if (skin.SkinType == skinType)
                    {
                        weaponType = weaponT;
                    }
                });
            });

            return weaponType;
        }

        /// <summary>
        /// Two-step lookup through GetWeaponType; an unlisted skin becomes WeaponType.None, which
        /// then returns default data unless a gun row is typed None.
        /// </summary>
        public static GunsDatabase.GunStruct GetWeaponData(WeaponSkinsType skinType)
        {
            WeaponType gunType = GetWeaponType(skinType);
            return GetWeaponData(gunType);
        }
        
        /// <summary>
        /// Scans the guns table for the weapon type, keeping the last match, or default when there
        /// is none.
        /// </summary>
        public static GunsDatabase.GunStruct GetWeaponData(this WeaponType weaponType)
        {
            GunsDatabase.GunStruct weaponData = default;

            GunsDatabase dataBase =
                (GunsDatabase) ObjectsFactory.Instance.GetDatabase(
                    DatabaseType.Guns);

            dataBase.Data.Each((item, count) =>
            {
                if (item.Type == weaponType)
                {
                    weaponData = item;
                } 
            });

            return weaponData;
        }

        /// <summary>
        /// Searches the skins of every weapon; the last matching SkinType across all weapons is
        /// returned, default otherwise.
        /// </summary>
        public static WeaponSkinsDatabase.SkinsStruct GetWeaponSkinData(WeaponSkinsType skinType)
        {
            WeaponSkinsDatabase.SkinsStruct skinData = default;


            WeaponSkinsDatabase dataBase =
                (WeaponSkinsDatabase) ObjectsFactory.Instance.GetDatabase(
                    DatabaseType.GunSkins);

            dataBase.Data.Each((item, count) =>
            {
                item.SkinsCollection.Each((skin, skinCount) =>
                {
                    if (skin.SkinType == skinType)
                    {
                        skinData = skin;
                    }
                });
            });

            return skinData;
        }
        
        
        /// <summary>
        /// Returns the weapon's SkinsCollection array itself, not a copy, so changes made by the
        /// caller alter the database's data; an empty array is returned when no entry matches.
        /// </summary>
        public static WeaponSkinsDatabase.SkinsStruct[] GetAllAssociatedSkinsOfWeapon(WeaponType gunType)
        {
            WeaponSkinsDatabase.SkinsStruct[] skinData = new WeaponSkinsDatabase.SkinsStruct[]{};

            WeaponSkinsDatabase dataBase =
                (WeaponSkinsDatabase) ObjectsFactory.Instance.GetDatabase(
                    DatabaseType.GunSkins);

            dataBase.Data.Each((item, count) =>
            {
                if (item.WeaponType == gunType)
                {
                    skinData = item.SkinsCollection;
                }
            });

            return skinData;
        }
        
        /// <summary>
        /// Looks up one level entry for a weapon and rarity; a level index at or beyond that
        /// rarity's Levels length leaves the default value.
        /// </summary>
        public static CardWeaponDatabase.CardWeaponLevelStruct GetCardLevelData(this WeaponType weaponType,
            WeaponRariryType weaponRariry, int level)
        {
            CardWeaponDatabase.CardWeaponLevelStruct dataReturn = default;

            CardWeaponDatabase dataBase =
                (CardWeaponDatabase) ObjectsFactory.Instance.GetDatabase(
                    DatabaseType.CardWeapon);

            dataBase.Data.Each((dataCard, count) =>
            {
                if (dataCard.WeaponType == weaponType)
                {
                    foreach (var prop in dataCard.RarityProprietes)
                    {
                        if (prop.WeaponRarity == weaponRariry)
                        {
                            if (level < prop.Levels.Length)
                            {
                                dataReturn = prop.Levels[level];
                            }
                        }
                    }
                }
            });

            return dataReturn;
        }
        
        /// <summary>
        /// Armor counterpart of GetCardLevelData, keyed by warrior and armor type, with the same
        /// bounds rule on level.
        /// </summary>
        public static CardArmorDatabase.CardArmorLevelStruct GetArmorCardLevelData(this WarriorType warrior, DragonArmorType armorType, int level)
        {
            CardArmorDatabase.CardArmorLevelStruct dataReturn = default;

            CardArmorDatabase dataBase =
                (CardArmorDatabase) ObjectsFactory.Instance.GetDatabase(
                    DatabaseType.CardArmor);

            dataBase.Data.Each((dataCard, count) =>
            {
                if (dataCard.WarriorType == warrior)
                {
                    dataCard.AllArmor.Each((armor, armorCount) =>
                    {
                        if (armor.ArmorType == armorType)
                        {
                            if (level < armor.Levels.Length)
                            {
                                dataReturn = armor.Levels[level];
                            }
                        }
                    });
                }
            });

            return dataReturn;
        }
        
        /// <summary>
        /// Returns the whole armor entry for the warrior and armor type, or default if absent.
        /// </summary>
        public static CardArmorDatabase.ArmorDescription GetArmorDescription(this WarriorType warrior, DragonArmorType armorType)
        {
            CardArmorDatabase.ArmorDescription dataReturn = default;

            CardArmorDatabase dataBase =
                (CardArmorDatabase) ObjectsFactory.Instance.GetDatabase(
                    DatabaseType.CardArmor);

            dataBase.Data.Each((dataCard, count) =>
            {
                if (dataCard.WarriorType == warrior)
                {
                    dataCard.AllArmor.Each((armor, armorCount) =>
                    {
                        if (armor.ArmorType == armorType)
                        {
                            dataReturn = armor;
                        }
                    });
                }
            });

            return dataReturn;
        }
        
        /// <summary>
        /// Accumulates the armor buffs of levels 0 through currentLevel inclusive by reflection, so
        /// every public property of ArmorBuff is summed without naming it here.
        /// </summary>
        public static CardArmorDatabase.CardArmorBuffStruct GetArmorFinalBuffValue(WarriorType warrior, DragonArmorType armorType, int currentLevel)
        {
            CardArmorDatabase dataBase =
                (CardArmorDatabase) ObjectsFactory.Instance.GetDatabase(
                    DatabaseType.CardArmor);
            
            CardArmorDatabase.CardArmorBuffStruct dataReturn = new CardArmorDatabase.CardArmorBuffStruct();

            dataBase.Data.Each((dataCard, count) =>
            {
                if (dataCard.WarriorType == warrior)
                {
                    foreach (var item in dataCard.AllArmor)
                    {
                        if (item.ArmorType == armorType)
                        {
                            item.Levels.Each((level, levelCount) =>
                            {
                                if (levelCount <= currentLevel)
                                {
                                    // Only properties are read, not fields; each must hold a float
                                    // and must exist under the same name on the result type,
                                    // otherwise the unboxing cast throws or GetProperty returns
                                    // null.
                                    foreach (var prop in level.ArmorBuff.GetType().GetProperties())
                                    {
                                        var myProp = dataReturn.GetType().GetProperty(prop.Name).GetValue(dataReturn, null);
                                        dataReturn.GetType().GetProperty(prop.Name)
                                            .SetValue(dataReturn, (float) myProp + (float) prop.GetValue(level.ArmorBuff, null), null);
                                    }
                                }
                            });
                        }
                    }
                }
            });

            return dataReturn;
        }

        /// <summary>
        /// Sums damage, attack speed and extra bullets over levels 0 through currentLevel inclusive
        /// for the weapon and rarity; a negative level yields all zeros and a level past the end
        /// sums every level.
        /// </summary>
        public static CardWeaponDatabase.CardWeaponBuffStruct GetFinalBuffValue(WeaponType weaponType,
            WeaponRariryType weaponRarityType, int currentLevel)
        {
            CardWeaponDatabase dataBase =
                (CardWeaponDatabase) ObjectsFactory.Instance.GetDatabase(
                    DatabaseType.CardWeapon);

            int amountBulletSum = 0;
            float damageSum = 0f;
            float speedAtkSum = 0f;

            dataBase.Data.Each((dataCard, count) =>
            {
                if (dataCard.WeaponType == weaponType)
                {
                    foreach (var dataProperties in dataCard.RarityProprietes)
                    {
                        if (dataProperties.WeaponRarity == weaponRarityType)
                        {
                            dataProperties.Levels.Each((level, levelCount) =>
                            {
                                // Example: damage buffs 5, 3, 2 with currentLevel 1 give damageSum
                                // 8.
                                if (levelCount <= currentLevel)
                                {
                                    damageSum += level.WeaponBuff.Damage;
                                    speedAtkSum += level.WeaponBuff.SpeedAttack;
                                    amountBulletSum += level.WeaponBuff.AmountBulletAdding;
                                }
                            });
                        }
                    }
                }
            });

            return new CardWeaponDatabase.CardWeaponBuffStruct
            {
                Damage = damageSum,
                SpeedAttack = speedAtkSum,
                AmountBulletAdding = amountBulletSum
            };
        }

        /// <summary>
        /// Same last-match scan over the chest table; default when the type is absent.
        /// </summary>
        public static ChestBoxDatabase.ChestBoxStruct GetChestBoxData(ChestBoxesType type)
        {
            ChestBoxDatabase.ChestBoxStruct dataReturn = default;

            ChestBoxDatabase dataBase =
                (ChestBoxDatabase) ObjectsFactory.Instance.GetDatabase(
                    DatabaseType.ChestBox);

            dataBase.Data.Each((dataChest, count) =>
            {
                if (dataChest.Type == type)
                {
                    dataReturn = dataChest;
                }
            });

            return dataReturn;
        }

        /// <summary>
        /// Reads the separate DataSprite array rather than Data, so a chest type needs an entry in
        /// both to have both its data and a sprite.
        /// </summary>
        public static ChestBoxDatabase.ChestBoxSprite GetChestBoxSpriteData(ChestBoxesType type)
        {
            ChestBoxDatabase.ChestBoxSprite dataReturn = default;

            ChestBoxDatabase dataBase =
                (ChestBoxDatabase) ObjectsFactory.Instance.GetDatabase(
                    DatabaseType.ChestBox);

            dataBase.DataSprite.Each((dataChest, count) =>
            {
                if (dataChest.Type == type)
                {
                    dataReturn = dataChest;
                }
            });

            return dataReturn;
        }

        /// <summary>
        /// Row for the given weapon rarity, last match or default.
        /// </summary>
        public static RarityPropsDatabase.RarityPropsStruct GetRarityProp(WeaponRariryType type)
        {
            RarityPropsDatabase.RarityPropsStruct dataReturn = default;

            RarityPropsDatabase dataBase =
                (RarityPropsDatabase) ObjectsFactory.Instance.GetDatabase(
                    DatabaseType.RarityProps);

            dataBase.Data.Each((dataChest, count) =>
            {
                if (dataChest.Type == type)
                {
                    dataReturn = dataChest;
                }
            });

            return dataReturn;
        }

        /// <summary>
        /// Same lookup for skin rarities, taken from the RaritySkinProps database.
        /// </summary>
        public static RaritySkinsPropsDatabase.RaritySkinsStruct GetRaritySkinProp(WeaponSkinRarityType type)
        {
            RaritySkinsPropsDatabase.RaritySkinsStruct dataReturn = default;

            RaritySkinsPropsDatabase dataBase =
                (RaritySkinsPropsDatabase) ObjectsFactory.Instance.GetDatabase(
                    DatabaseType.RaritySkinProps);

            dataBase.Data.Each((dataChest, count) =>
            {
                if (dataChest.Type == type)
                {
                    dataReturn = dataChest;
                }
            });

            return dataReturn;
        }
    }
}
