/*
 * Runs the cloud profile operations on a started game and checks each result three ways: the local
 * Db values, the JSON that CloudUser and CloudRating read back, and the events or alerts raised. A
 * currency change that would take a balance below zero is refused entirely. XP, cards, skins, the
 * top-100 list and nicknames each write through to the cloud user or the "raiting" object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Database.PlayerData;
using Database.Utils;
using eSavca.Observer;
using eSavca.Reference;
using GameplayCore.UI;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Services
{
    /// <summary>The cloud profile, on a game started as the program starts it.</summary>
    public class CloudProfileTests : ServicesTest
    {
        [Fact]
        public void AddCurrencyRunsTheCloudTransactionAndAnnouncesTheBalance()
        {
            StartGame();
            var heard = new List<object[]>();
            // Only currency events are kept; their Pack parameters hold the currency type and the
            // new balance.
            EventHandler<ERespond> onEvent = (s, e) =>
            {
                if ((DispatchedType)e.EnumType == DispatchedType.UserData_OnCurrencyValue) heard.Add(((Pack)e.Data).Parameters);
            };
            ProfManager.Instance.AddEventListener(onEvent);
            // The listener is removed in finally so that a failing assert does not leave it on the
            // shared ProfManager.
            try
            {
                bool succeeded = false;
                Profile.AddCurrency(CurrencyType.Gold, 500, () => succeeded = true);

                // The callback has already run when AddCurrency returns, so the transaction
                // completes within the call here.
                Assert.True(succeeded);
                Assert.Equal(500, Db.UserCurrency[CurrencyType.Gold]);
                Assert.Equal(500, (int)CloudUser()["Currency"]["Gold"]);
                Assert.Equal(new object[] { CurrencyType.Gold, 500 }, Assert.Single(heard));
            }
            finally
            {
                ProfManager.Instance.RemoveEventListener(onEvent);
            }
        }

        [Fact]
        public void SpendingMoreThanTheBalanceAlertsAndChangesNothing()
        {
            StartGame();
            Profile.AddCurrency(CurrencyType.Gold, 100);
            Profile.AddCurrency(CurrencyType.Crystals, 10);
            Text shown = new GameObject("AlertText").AddComponent<Text>();
            // The alert UI is built with shown as its text field, so the last alert's text can be
            // read from it.
            Build<UIAlertMessage>("AlertMessage", "_textField", shown);
            bool succeeded = false;

            // Each request is one more than the balance: 100 - 101 and 10 - 11 would both go
            // negative, so neither callback runs.
            Profile.AddCurrency(CurrencyType.Gold, -101, () => succeeded = true);
            Profile.AddCurrency(CurrencyType.Crystals, -11, () => succeeded = true);

            Assert.False(succeeded);
            Assert.Equal(new[] { Settings.AlertMessages[AlertMsgType.NotEnoughGold].Value,
                Settings.AlertMessages[AlertMsgType.NotEnoughCrystals].Value }, Alerts);
            // Alerts arrive in request order, and the panel keeps the last one visible.
            Assert.Equal(Alerts[1], shown.text);
            Assert.True(shown.gameObject.activeSelf);
            Assert.Equal(100, Db.UserCurrency[CurrencyType.Gold]);
            Assert.Equal(10, Db.UserCurrency[CurrencyType.Crystals]);
            Assert.Equal(100, (int)CloudUser()["Currency"]["Gold"]);
            Assert.Equal(10, (int)CloudUser()["Currency"]["Crystals"]);
        }

        [Fact]
        public void XpTransactionRaisesTheLevelAndAttributesComeFromTheCloud()
        {
            StartGame();
            bool? result = null;

            // The callback receives the transaction's success flag; null would mean it never ran.
            Db.LaunchXPTransaction(300, ok => result = ok);

            Assert.True(result);
            Assert.Equal(300, Db.UserXP);
            Assert.Equal(300, (int)CloudUser()["XP"]);
            // 300 XP is past the 100 of level 1 and the 150 of level 2, which end at 250, so the
            // level is 3.
            Assert.Equal(3, Db.UserXP.GetLevelDataByXP().LevelNumber);
            // No attributes were written by this test, so these values are the ones the cloud
            // profile starts with.
            Assert.Equal(5f, Db.UserAttr[PlayerAdditionalAttr.CriticalChance]);
            Assert.Equal(100f, Db.UserAttr[PlayerAdditionalAttr.CriticalDamage]);
        }

        [Fact]
        public void CardsGainPointsUpgradeForGoldAndNewCardsJoinTheDeck()
        {
            StartGame();
            Profile.AddCurrency(CurrencyType.Gold, 100);

            // The AK47 card already exists, so adding returns false and only adds its 3 points.
            Assert.False(Db.AddWeaponCard(WeaponType.AK47, WeaponRariryType.Simply, 3));
            UserCard_ARMORS grey = Db.GetUserArmorCard(WarriorType.Bull, DragonArmorType.GreySet_Simple);
            grey.CurrentPoints = 2;
            // Ref reads grey on each call, so the upgrade writes to the same object asserted
            // below; with 2 points the grey set moves to level 1 for 20 gold (100 -> 80).
            Db.UpgradeArmorCardToNextLevel(new Ref<UserCard_ARMORS>(() => grey));
            // A card the player lacks returns true and is stored as the next card entry, Card_1,
            // whose index then appears in the armor slots.
            Assert.True(Db.AddArmorCard(WarriorType.Bull, DragonArmorType.GreenSet_Rare, 5));

            Assert.Equal(3, Db.GetUserCard(WeaponType.AK47, WeaponRariryType.Simply).CurrentPoints);
            Assert.Equal(1, grey.CurrentLevel);
            Assert.Equal(80, Db.UserCurrency[CurrencyType.Gold]);
            JObject cards = (JObject)CloudUser()["Cards"];
            Assert.Equal(3, (int)cards["Weapons"]["Card_0"]["Points"]);
            Assert.Equal(1, (int)cards["Armors"]["Card_0"]["Lvl"]);
            Assert.Equal("GreenSet_Rare", (string)cards["Armors"]["Card_1"]["Type"]);
            Assert.Contains(1, Profile.CardArmorSlot);
        }

        [Fact]
        public void SkinsJoinTheCollectionAndOnlyOwnedSkinsCanBeWorn()
        {
            StartGame();

            Profile.AddSkinToCollection(WeaponSkinsType.AK47_01);
            Profile.ChangeWeaponSkin(WeaponType.AK47, WeaponSkinsType.AK47_01);
            // The AWP is given a skin the player does not own, so it keeps its default.
            Profile.ChangeWeaponSkin(WeaponType.AWP, WeaponSkinsType.AK47_02);

            // The asserts run after the manager is initialized again, so the choices must survive
            // that.
            ProfManager.Instance.Initialize();
            Assert.Equal(WeaponSkinsType.AK47_01, Profile.CurrentSettedSkins[WeaponType.AK47]);
            Assert.Equal(WeaponSkinsType.AWP_default, Profile.CurrentSettedSkins[WeaponType.AWP]);
            Assert.Contains(WeaponSkinsType.AK47_01, Profile.UserCollection_WeaponsSkins);
        }

        [Fact]
        public void Top100HoldsEveryRatingLineWithThePlayersOwn()
        {
            // The file holds one rating line for another player, keyed rating_position.
            File.WriteAllText(DbFile, "{\"BuildVersion\":\"v0.2.11.1\",\"raiting\":{\"700_5\":{\"ID\":\"other\",\"nick\":\"Bob\"}}}");
            StartGame();
            List<Pack> lines = null;

            Db.GetTop100(l => lines = l);

            Assert.Equal(2, lines.Count);
            Assert.Contains(lines, p => (string)p.Parameters[0] == "other" && (string)p.Parameters[3] == "700");
            Pack own = Assert.Single(lines, p => (string)p.Parameters[0] == "user-1");
            // The player's own line is added with rating "0"; its parameters are ID, position,
            // nick and rating.
            Assert.Equal(new object[] { "user-1", Db.PositionID, "Tester", "0" }, own.Parameters);
        }

        [Fact]
        public void ANewNicknameIsAddedLastAndMovesTheRatingLine()
        {
            StartGame();

            Db.AddNickName("Neo");

            Assert.Equal("Neo", Db.UserNickName);
            // The new nick is appended after the old one, and the single rating line is rewritten
            // under the key 0_position with the new nick.
            Assert.Equal(new[] { "Tester", "Neo" }, CloudUser()["NickNames"].ToObject<string[]>());
            JProperty line = Assert.Single(CloudRating().Properties());
            Assert.Equal("0_" + Db.PositionID, line.Name);
            Assert.Equal("Neo", (string)line.Value["nick"]);
        }
    }
}
