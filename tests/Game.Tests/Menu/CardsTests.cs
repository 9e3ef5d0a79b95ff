/*
 * Drives the main menu's cards screen on a profile that each test writes into the database file
 * before the game starts. OpenCards seeds currency and card levels, then opens the screen alone.
 * Wagon, CardsIn and DeckCard find cards by their path under "_trainPanels", and User reads the
 * live profile to check slot changes. The tests tap buttons, invoke mouse messages and run frames,
 * so they can assert both the saved data and what the screen redraws.
 */
using System.Linq;
using Database.PlayerData;
using eSavca.Utils.Singletons;
using MainMenu.Submenu.Cards;
using MainMenu.Submenu.Cards.Wagon.ItemCard;
using MainMenu.Submenu.Cards.Wagon.ItemCardDetailed;
using MainMenu.Submenu.Cards.Wagon.MyDeck;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.Menu
{
    public class CardsTests : GameTest
    {
        /// <summary>
        /// Set by OpenCards; every helper below reads through it, so each test must call OpenCards
        /// first.
        /// </summary>
        private CardsSelectorSubMenu _cards;

        public override void Dispose()
        {
            // The test mouse position is static, so it is reset here so that a drag does not carry
            // into the next test.
            Input.MousePositionForTests = Vector3.zero;
            base.Dispose();
        }

        /// <summary>A profile with a fifth weapon card (outside the deck) and a second armour card.</summary>
        private void OpenCards(int gold = 0, int ak47Points = 0, int ak47Level = 0, int crystals = 0, int rareLevel = 0, int rarePoints = 0)
        {
            // The profile has to be written before StartGame, because the game reads the cloud
            // profile while it starts.
            MenuScene.WriteProfile(DbFile, (user, root) =>
            {
                user["Currency"]["Gold"] = gold;
                user["Currency"]["Crystals"] = crystals;
                user["Cards"]["Weapons"]["Card_0"]["Points"] = ak47Points;
                user["Cards"]["Weapons"]["Card_0"]["Lvl"] = ak47Level;
                // Card_4 is an AWP kept out of the four weapon slots, so it becomes the only card
                // in the weapon wagon.
                user["Cards"]["Weapons"]["Card_4"] = new Newtonsoft.Json.Linq.JObject { ["Lvl"] = 1, ["Points"] = 0, ["Rar"] = "Simply", ["Type"] = "AWP" };
                // Card_1 is the only armour card whose level and points the tests set; the tests
                // that reach the top level pass level 4.
                user["Cards"]["Armors"]["Card_1"] = new Newtonsoft.Json.Linq.JObject { ["Lvl"] = rareLevel, ["Points"] = rarePoints, ["Type"] = "GreySet_Rare", ["Warrior"] = "Bull" };
            });
            StartGame();
            _cards = MenuScene.OpenAlone(MenuScene.Cards, 90);
        }

        /// <summary>
        /// The path is relative to the cards screen, for example "MyDeck/_cardsContainer".
        /// </summary>
        private Transform Wagon(string name) { return _cards.transform.Find("_trainPanels/" + name); }

        private Card[] CardsIn(string wagonPath) { return Wagon(wagonPath).GetComponentsInChildren<Card>(); }

        private Camera WagonCamera { get { return _cards.transform.Find("WagonCamera").GetComponent<Camera>(); } }

        [Fact]
        public void CardsScreenListsTheDecksAndSwipesBetweenWagons()
        {
            OpenCards();

            // MyDeck holds five cards; DeckCard only picks those flagged as weapon cards.
            Assert.Equal(5, CardsIn("MyDeck/_cardsContainer").Length);
            Card[] weapons = CardsIn("WeaponDeck/_itemsContainer");
            Assert.Single(weapons);
            // The one weapon-wagon card carries index 4, which is the Card_4 written by OpenCards.
            Assert.Equal(4, weapons[0].IndexUserData);
            Card[] armours = CardsIn("ArmorDeck/_itemsContainer");
            Assert.True(armours.Length > 1);
            // Only the first listed armour card has a white image; every later one must be black.
            Assert.Equal(Color.white, armours[0].WeaponImgContainer.color);
            Assert.All(armours.Skip(1), c => Assert.Equal(Color.black, c.WeaponImgContainer.color));

            // Drag the finger two units to the left: the camera glides to the next wagon.
            Component swipe = _cards.transform.Find("Swipe").GetComponent<MainMenu.Submenu.Cards.SwipeSystem.UISwipeSystem>();
            // The drag runs as three OnMouseDrag calls 216 pixels apart, 432 pixels to the left in
            // all, followed by OnMouseUp.
            Input.MousePositionForTests = new Vector3(960, 540, 0);
            EngineLoop.CallMessage(swipe, "OnMouseDrag");
            Input.MousePositionForTests = new Vector3(960 - 216, 540, 0);
            EngineLoop.CallMessage(swipe, "OnMouseDrag");
            Input.MousePositionForTests = new Vector3(960 - 432, 540, 0);
            EngineLoop.CallMessage(swipe, "OnMouseDrag");
            EngineLoop.CallMessage(swipe, "OnMouseUp");
            Frames(30);
            // After 30 frames the camera must be at x = 20, compared to two decimal places.
            Assert.Equal(20f, WagonCamera.transform.position.x, 2);
        }

        /// <summary>
        /// First throws if no weapon card holds that slot, which fails the test instead of
        /// returning null.
        /// </summary>
        private Card DeckCard(int slot) { return CardsIn("MyDeck/_cardsContainer").First(c => c.FLAG_IsWeaponCard && c.IndexUserData == slot); }

        private static UserData User { get { return SingletonEObject<ProfManager>.Instance.DataGameProgress; } }

        [Fact]
        public void MyDeckSwapsTwoWeaponSlots()
        {
            OpenCards();
            Card first = DeckCard(0), second = DeckCard(1);

            // A swap takes three taps in order: select the first card, press its switch button,
            // then tap the target card.
            first.OnClick();
            Assert.True(first.BtnSwitch.gameObject.activeSelf);
            first.BtnSwitch.onClick.Invoke();
            second.OnClick();
            Frames(60);

            // Slots 0 and 1 have traded places and the last two are unchanged.
            Assert.Equal(new[] { 1, 0, 2, 3 }, User.CardWeaponSlot.Take(4));
            Assert.Equal(5, CardsIn("MyDeck/_cardsContainer").Length);
            Assert.Equal(WeaponType.AWP, DeckCard(0).WeaponCardData.Value.Type);
        }

        [Fact]
        public void CardDetailUpgradesTheCardAndSetsItsWeaponSlot()
        {
            // 100 gold and 2 points on the AK47 at level 0 are enough for exactly one upgrade.
            OpenCards(gold: 100, ak47Points: 2);
            Card ak = DeckCard(0);
            ak.OnClick();
            Assert.True(ak.BtnUpgrade.gameObject.activeSelf);
            ak.BtnUpgrade.onClick.Invoke();
            CardDetailed detail = Wagon("MyDeck/_canvasParentTransform").GetComponentInChildren<CardDetailed>();

            Assert.True(detail.BtnUpgrade.interactable);
            // After the upgrade, gold drops from 100 to 80 (20 spent), the points drop from 2 to
            // 0, and the stored level goes from 0 to 1. The detail shows "2", one above the stored
            // level.
            detail.BtnUpgrade.onClick.Invoke();
            Frames(2);
            UserCard_WEAPONS cloudAk = SingletonEMonoBehaviour<FirebaseRDB>.Instance.AllCardsWeapon.First(c => c.ID == 0);
            Assert.Equal(1, cloudAk.CurrentLevel);
            Assert.Equal(0, cloudAk.CurrentPoints);
            Assert.Equal(80, SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserCurrency[CurrencyType.Gold]);
            Assert.Equal("2", detail.WeaponLevelField.text);
            Assert.EndsWith(" 2", DeckCard(0).LevelTypeTxt.text);
            // With no points left, the next upgrade is blocked.
            Assert.False(detail.BtnUpgrade.interactable);

            // The slot selector: open it, then tap digit 3.
            Button selector = detail.transform.Find("Selector").GetComponent<Button>();
            selector.onClick.Invoke();
            Frames(60);
            // Tapping "Digit2" is expected to trade card 0 with the card in slot 2, which turns
            // the slot order into {2, 1, 0, 3}.
            detail.transform.Find("Selector/Digit2").GetComponent<Button>().onClick.Invoke();
            Frames(2);
            Assert.Equal(new[] { 2, 1, 0, 3 }, User.CardWeaponSlot.Take(4));
            Assert.Equal(WeaponType.Bazooka, DeckCard(0).WeaponCardData.Value.Type);

            detail.transform.Find("_closeBtn").GetComponent<Button>().onClick.Invoke();
            Frames(2);
            // Unity's == treats a destroyed object as null, so this checks that closing destroyed
            // the detail view.
            Assert.True(detail == null);
        }

        [Fact]
        public void ALastLevelCardDetailOpensWithNoUpgrade()
        {
            // The AK47 at level 5 of the data's 5, holding the cards and the purse that its row asks for.
            OpenCards(gold: 1000, ak47Points: 50, ak47Level: 4, crystals: 10);
            Card ak = DeckCard(0);
            ak.OnClick();
            ak.BtnUpgrade.onClick.Invoke();
            CardDetailed detail = Wagon("MyDeck/_canvasParentTransform").GetComponentInChildren<CardDetailed>();

            Assert.Equal("5", detail.WeaponLevelField.text);
            Assert.False(detail.BtnUpgrade.interactable);
            Assert.True(detail.BtnNotEnought.gameObject.activeSelf);
        }

        [Fact]
        public void ALastLevelArmourCardDetailOpensWithNoUpgrade()
        {
            // The Bull's Grey Rare at level 5 of the data's 5, holding more cards than its row asks for and the purse.
            OpenCards(gold: 1000, crystals: 10, rareLevel: 4, rarePoints: 60);
            // ShowWagon(2) moves to the armour wagon, and the 30 frames let the camera arrive
            // before the card is tapped.
            _cards.transform.Find("Swipe").GetComponent<MainMenu.Submenu.Cards.SwipeSystem.UISwipeSystem>().ShowWagon(2);
            Frames(30);

            CardsIn("ArmorDeck/_itemsContainer")[0].OnClick();
            CardDetailed detail = Wagon("ArmorDeck/_canvasParentTransform").GetComponentInChildren<CardDetailed>();

            Assert.Equal("5", detail.WeaponLevelField.text);
            Assert.False(detail.BtnUpgrade.interactable);
        }

        [Fact]
        public void ArmourDetailEquipsTheArmourAndAShortPurseBlocksTheUpgrade()
        {
            // 10 gold is too little for the armour upgrade, which both the disabled button and the
            // "not enough" button show.
            OpenCards(gold: 10);
            _cards.transform.Find("Swipe").GetComponent<MainMenu.Submenu.Cards.SwipeSystem.UISwipeSystem>().ShowWagon(2);
            Frames(30);

            Card rare = CardsIn("ArmorDeck/_itemsContainer")[0];
            rare.OnClick();
            CardDetailed detail = Wagon("ArmorDeck/_canvasParentTransform").GetComponentInChildren<CardDetailed>();
            Assert.False(detail.BtnUpgrade.interactable);
            Assert.True(detail.BtnNotEnought.gameObject.activeSelf);

            // Pressing the selector on an armour detail equips the card straight away, with no
            // digit to pick.
            detail.transform.Find("Selector").GetComponent<Button>().onClick.Invoke();
            Frames(2);
            // Armour slot 0 now points to Card_1, the Grey Rare. After equipping, the first entry
            // in the armour list is the Grey Simple instead.
            Assert.Equal(1, User.CardArmorSlot[0]);
            Assert.Equal(DragonArmorType.GreySet_Rare, SingletonEMonoBehaviour<FirebaseRDB>.Instance.CardArmor_MainWagon.Type);
            Assert.Equal(DragonArmorType.GreySet_Simple, CardsIn("ArmorDeck/_itemsContainer")[0].ArmorCardData.Value.Type);
        }
    }
}
