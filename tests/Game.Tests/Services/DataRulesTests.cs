/*
 * Checks the level table, upgrade rules and chest rules that DataUtils and the profile read from
 * the data files. XP maps to a level row that turns over at each limit and stays at the last row.
 * A card upgrade either charges the current level's points and every listed currency, or does
 * nothing. A chest gives an owned skin whose rarity and level limit match the data.
 */
using Database;
using Database.PlayerData;
using Database.Utils;
using eSavca.Reference;
using Xunit;

namespace Game.Tests.Services
{
    /// <summary>The rules DataUtils computes over the data files in Resources/Databases.</summary>
    public class DataRulesTests : ServicesTest
    {
        [Fact]
        public void LevelFromXpTurnsAtEachLimitAndStopsAtTheLastRow()
        {
            // At 0 XP the player is on level 1, with all 100 XP of that level still needed.
            UserLevelData start = 0.GetLevelDataByXP();
            Assert.Equal(1, start.LevelNumber);
            Assert.Equal(100, start.LevelLeft);
            Assert.Equal(0, start.Sum_Health);

            Assert.Equal(1, 99.GetLevelDataByXP().LevelNumber);

            // 100 XP starts level 2 at 0 XP into a level 150 long, so level 3 begins at 250.
            UserLevelData second = 100.GetLevelDataByXP();
            Assert.Equal(2, second.LevelNumber);
            Assert.Equal(0, second.LevelXP);
            Assert.Equal(150, second.LevelLength);
            Assert.Equal(10, second.Sum_Health);
            Assert.Equal(5, second.Sum_Armor);

            // 10000 and 12000 both give level 10 with nothing left: past the last row, the level
            // stays there.
            UserLevelData top = 10000.GetLevelDataByXP();
            Assert.Equal(10, top.LevelNumber);
            Assert.Equal(0, top.LevelLeft);
            Assert.Equal(100, top.Sum_Health);
            Assert.Equal(10, 12000.GetLevelDataByXP().LevelNumber);
        }

        [Fact]
        public void AnUpgradeCostsTheCurrentLevelsPriceInEveryCurrencyOrNothing()
        {
            Game.Tests.Menu.MenuScene.WriteProfile(DbFile, (user, root) =>
            {
                user["Cards"]["Weapons"]["Card_0"]["Lvl"] = 3;
                user["Cards"]["Weapons"]["Card_0"]["Points"] = 25;
                user["Currency"]["Gold"] = 500;
                user["Currency"]["Crystals"] = 4;
            });
            StartGame();
            // Level 3 asks for 20 points, 400 gold and 5 crystals; the profile has 25 points and
            // 500 gold but only 4 crystals.
            CardWeaponDatabase.CardWeaponLevelStruct price = WeaponType.AK47.GetCardLevelData(WeaponRariryType.Simply, 3);
            Assert.Equal(20, price.PointsNextLevel);
            Assert.Equal(new[] { (CurrencyType.Gold, 400), (CurrencyType.Crystals, 5) },
                System.Array.ConvertAll(price.CurrencyPrice, p => (p.Currency, p.Amount)));
            UserCard_WEAPONS ak = Db.GetUserCard(WeaponType.AK47, WeaponRariryType.Simply);

            // One crystal short, so the upgrade does nothing: the level stays 3 and no gold is
            // taken.
            Db.UpgradeCardToNextLevel(new Ref<UserCard_WEAPONS>(() => ak));
            Assert.Equal(3, ak.CurrentLevel);
            Assert.Equal(500, Db.UserCurrency[CurrencyType.Gold]);

            Profile.AddCurrency(CurrencyType.Crystals, 1);
            // With 5 crystals the upgrade goes through: level 4, 25 - 20 = 5 points, 500 - 400 =
            // 100 gold, and 5 - 5 = 0 crystals.
            Db.UpgradeCardToNextLevel(new Ref<UserCard_WEAPONS>(() => ak));
            Assert.Equal(4, ak.CurrentLevel);
            Assert.Equal(5, ak.CurrentPoints);
            Assert.Equal(100, Db.UserCurrency[CurrencyType.Gold]);
            Assert.Equal(0, Db.UserCurrency[CurrencyType.Crystals]);
        }

        [Fact]
        public void AChestDropsASkinOfTheRarityPickedByCumulativeChance()
        {
            StartGame();

            // The dropped skin is held in TempSkinGiveaway and also added to the collection.
            Profile.OpenChest(-1, ChestBoxesType.TYPE1);

            WeaponSkinsType skin = Profile.TempSkinGiveaway;
            Assert.NotEqual(WeaponSkinsType.None, skin);
            Assert.Contains(skin, Profile.UserCollection_WeaponsSkins);
            // The data's one skin rarity holds the whole 100 %, so every roll picks it.
            WeaponSkinRarityType rarity = DataUtils.GetWeaponSkinData(skin).SkinRarity;
            Assert.Equal(100f, DataUtils.GetRaritySkinProp(rarity).ProcDrop);
            // The dropped skin's minimum level is below the player's current level.
            Assert.True(DataUtils.GetWeaponSkinData(skin).MinUserLevel < Db.UserXP.GetLevelDataByXP().LevelNumber);
        }
    }
}
