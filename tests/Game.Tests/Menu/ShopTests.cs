/*
 * Exercises the shop submenu on a hand-built hierarchy. Build creates gold and crystal viewers,
 * three ShopItems (an in-app crystal pack, a 500 gold pack for 60 crystals, and a chest for 30
 * crystals), a blocker on the in-app item and the controller's tabs. OpenShop seeds the profile's
 * crystals before the game starts. Tests tap items through their SimpleButton and read balances
 * from three places: the FirebaseRDB singleton, the on-screen viewers, and the alert events
 * collected from the global stream. The constructor's listener is removed in Dispose so it does
 * not outlive the test.
 */
using System;
using System.Collections.Generic;
using Database.PlayerData;
using eSavca.EventSystem;
using eSavca.EventSystem.Streams;
using eSavca.Utils.Singletons;
using InApp;
using MainMenu.Other;
using MainMenu.Submenu.Shop;
using MainMenu.Submenu.Shop.Components;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils.SomeHeplers;
using Xunit;

namespace Game.Tests.Menu
{
    public class ShopTests : GameTest
    {
        /// <summary>
        /// Collects every Global_UI_AlertMsg event raised while the test runs; the failing-purchase
        /// test expects one per refused purchase.
        /// </summary>
        private readonly List<BaseEvent> _alerts = new List<BaseEvent>();
        private ShopController _ctrl;
        private Text _goldView, _crystalView;

        private void OnAlert(BaseEvent e) { _alerts.Add(e); }

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own subscription and an
        /// empty alert list.
        /// </summary>
        public ShopTests() { GameStream<DispatchedType>.AddEventListener(DispatchedType.Global_UI_AlertMsg, OnAlert); }

        public override void Dispose()
        {
            GameStream<DispatchedType>.RemoveEventListener(DispatchedType.Global_UI_AlertMsg, OnAlert);
            base.Dispose();
        }

        /// <summary>
        /// buy is what the item gives and cost is what it charges. The collider and SimpleButton
        /// make the item tappable through Tap, and every item gets the Crystals_1 in-app type.
        /// </summary>
        private static ShopItem Item(Transform parent, string name, bool inApp, CurrencyType buy, float buyValue, ChestBoxesType chest, CurrencyType cost, float costValue)
        {
            GameObject go = SceneParts.Child(name, parent);
            go.AddComponent<BoxCollider2D>();
            go.AddComponent<SimpleButton>();
            ShopItem item = go.AddComponent<ShopItem>();
            SceneParts.Set(item, "_useInAppData", inApp);
            SceneParts.Set(item, "_typeInApp", Purchaser.InAppEnum.Crystals_1);
            SceneParts.Set(item, "_buy", new ShopItem.ShopPurchStruct { Currency = buy, Value = buyValue, ChestType = chest });
            SceneParts.Set(item, "_cost", new ShopItem.ShopPurchStruct { Currency = cost, Value = costValue });
            SceneParts.Set(item, "_buyValueTxt", SceneParts.Add<Text>("Buy", go.transform));
            SceneParts.Set(item, "_costValueTxt", SceneParts.Add<Text>("Cost", go.transform));
            return item;
        }

        /// <summary>
        /// The returned Text is the viewer's data field, so tests read the balance exactly as the
        /// viewer shows it.
        /// </summary>
        private static Text Viewer(Transform parent, CurrencyType type)
        {
            ResourceViewer v = SceneParts.Add<ResourceViewer>("View" + type, parent);
            SceneParts.Set(v, "_resourceType", type);
            Text t = SceneParts.Add<Text>("Value", v.transform);
            SceneParts.Set(v, "_dataField", t);
            return t;
        }

        private ShopSubmenu Build(Transform root)
        {
            SceneParts.Loader(SceneParts.Child("SceneLoader", root));
            SceneParts.Add<Purchaser>("Purchaser", root);
            _goldView = Viewer(root, CurrencyType.Gold);
            _crystalView = Viewer(root, CurrencyType.Crystals);

            ShopSubmenu shop = SceneParts.Add<ShopSubmenu>("Shop", root);
            GameObject body = MenuScene.Anim(shop, "_bodyShop", shop.transform, new Vector3(0, 10, 0), Vector3.zero);
            _ctrl = SceneParts.Add<ShopController>("Ctrl", body.transform);
            // Items are split into two collections; the tests tap ChestTag and wait before tapping
            // the chest, so the chest collection is reached through that tab.
            GameObject packs = SceneParts.Child("GoldAndCrystals", _ctrl.transform), chests = SceneParts.Child("Chests", _ctrl.transform);
            ShopItem inApp = Item(packs.transform, "InApp", true, CurrencyType.Crystals, 0, ChestBoxesType.None, CurrencyType.Dollars, 0);
            ShopItem gold = Item(packs.transform, "Gold", false, CurrencyType.Gold, 500, ChestBoxesType.None, CurrencyType.Crystals, 60);
            ShopItem chest = Item(chests.transform, "Chest", false, CurrencyType.Crystals, 0, ChestBoxesType.TYPE1, CurrencyType.Crystals, 30);
            // The blocker is given the in-app item's collider; the first test expects that
            // collider to stay enabled, so the in-app item remains tappable.
            Blocker blocker = SceneParts.Add<Blocker>("Blocker", inApp.transform);
            SceneParts.Set(blocker, "_boxCollToDeactivate", inApp.GetComponent<BoxCollider2D>());
            SceneParts.Set(_ctrl, "_shopItems", new List<ShopItem> { inApp, gold });
            SceneParts.Set(_ctrl, "_chestItems", new List<ShopItem> { chest });
            SceneParts.Set(_ctrl, "_blockers", new List<Blocker> { blocker });
            SceneParts.Set(_ctrl, "_chestTag", SceneParts.Add<SimpleButton>("ChestTag", _ctrl.transform));
            SceneParts.Set(_ctrl, "_backArrow", SceneParts.Add<SimpleButton>("Back", _ctrl.transform));
            SceneParts.Set(_ctrl, "_chestsCollection", chests);
            SceneParts.Set(_ctrl, "_goldAndCrystalsCollection", packs);
            SceneParts.Set(shop, "_shopCtrl", _ctrl);
            return shop;
        }

        /// <summary>
        /// path is relative to under's transform; OnMouseUpAsButton after OnMouseDown is the pair
        /// Unity sends for a completed click on a collider.
        /// </summary>
        private static void Tap(string path, Component under)
        {
            Component button = under.transform.Find(path).GetComponent<SimpleButton>();
            EngineLoop.CallMessage(button, "OnMouseDown");
            EngineLoop.CallMessage(button, "OnMouseUpAsButton");
        }

        /// <summary>
        /// Reads the balance held by the cloud database singleton rather than the on-screen viewer.
        /// </summary>
        private static int Cloud(CurrencyType t) { return SingletonEMonoBehaviour<FirebaseRDB>.Instance.UserCurrency[t]; }

        private void OpenShop(int crystals)
        {
            // The crystal count is written into the profile file before StartGame so that the game
            // loads it as the starting balance.
            MenuScene.WriteProfile(DbFile, (user, root) => user["Currency"]["Crystals"] = crystals);
            StartGame();
            MenuScene.OpenAlone(Build);
            Assert.Equal(crystals.ToString(), _crystalView.text);
        }

        [Fact]
        public void ShopSellsGoldAndChestsForCrystalsAndInAppPurchasesStayUnpaid()
        {
            OpenShop(100);
            Assert.True(_ctrl.transform.Find("GoldAndCrystals/InApp").GetComponent<BoxCollider2D>().enabled);
            // The shown price is expected to come from the in-app product, even though the item's
            // cost value is 0.
            Assert.Equal("1.99$", _ctrl.transform.Find("GoldAndCrystals/InApp/Cost").GetComponent<Text>().text);

            Tap("GoldAndCrystals/InApp", _ctrl);
            Frames(5);
            // The in-app purchase is not paid in this run, so crystals stay at 100.
            Assert.Equal(100, Cloud(CurrencyType.Crystals));

            Tap("GoldAndCrystals/Gold", _ctrl);
            Frames(70);
            // The gold pack costs 60 crystals, so 100 - 60 = 40 remain, and its 500 gold lands on
            // a zero gold balance; the viewers must show the same numbers.
            Assert.Equal(40, Cloud(CurrencyType.Crystals));
            Assert.Equal(500, Cloud(CurrencyType.Gold));
            Assert.Equal("40", _crystalView.text);
            Assert.Equal("500", _goldView.text);

            Tap("ChestTag", _ctrl);
            Frames(60);
            Tap("Chests/Chest", _ctrl);
            // Buying the chest loads the ChestOpen scene, leaves 40 - 30 = 10 crystals, and the
            // profile records the chest type.
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "ChestOpen", 120));
            Assert.Equal(10, Cloud(CurrencyType.Crystals));
            Assert.Equal(ChestBoxesType.TYPE1, SingletonEObject<ProfManager>.Instance.DataGameProgress.LastChestOpenedType);
            Assert.Empty(_alerts);
        }

        [Fact]
        public void NotEnoughCrystalsGivesTheAlertAndChangesNothing()
        {
            // 20 crystals is below both the 60 for the gold pack and the 30 for the chest.
            OpenShop(20);

            Tap("GoldAndCrystals/Gold", _ctrl);
            Frames(5);
            Tap("ChestTag", _ctrl);
            Frames(60);
            Tap("Chests/Chest", _ctrl);
            Frames(60);

            // One alert per refused purchase; balances stay at 20 crystals and 0 gold, and no
            // chest scene is loaded.
            Assert.Equal(2, _alerts.Count);
            Assert.Equal(20, Cloud(CurrencyType.Crystals));
            Assert.Equal(0, Cloud(CurrencyType.Gold));
            Assert.Equal("Main", SceneManager.GetActiveScene().name);
        }
    }
}
