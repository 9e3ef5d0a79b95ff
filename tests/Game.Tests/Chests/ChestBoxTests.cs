/*
 * Checks the Home screen chest slots and the chest info window against the saved profile. Each
 * test starts the game, adds chests to the profile and builds the Home chest panel with
 * ChestScenes.BuildHome. It then drives chests by sending OnMouseDown and calling window button
 * handlers, and asserts on slot states, timer text, currency, the countdown and raised alerts.
 * Several tests call ProfManager.Instance.Initialize to reload the profile, which proves that
 * chest modes were saved.
 */
using System.Collections.Generic;
using ChestBox;
using Database.PlayerData;
using eSavca.EventSystem;
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utils;
using Xunit;

namespace Game.Tests.Chests
{
    /// <summary>Chest slots on the Home screen and the chest info window.</summary>
    public class ChestBoxTests : GameTest
    {
        /// <summary>
        /// Message text of every Global_UI_AlertMsg raised during one test, in order.
        /// </summary>
        private readonly List<string> _alerts = new List<string>();

        /// <summary>
        /// The alert arrives as a StreamEvent whose Data is a Pack, and the message is its first
        /// parameter.
        /// </summary>
        private void OnAlert(BaseEvent e) { _alerts.Add((string)((Pack)((StreamEvent)e).Data).Parameters[0]); }

        /// <summary>
        /// xUnit builds a new instance for each test, so each test subscribes here and Dispose
        /// unsubscribes. Without that, alerts would pile up across tests.
        /// </summary>
        public ChestBoxTests() { GameStream<DispatchedType>.AddEventListener(DispatchedType.Global_UI_AlertMsg, OnAlert); }

        public override void Dispose()
        {
            GameStream<DispatchedType>.RemoveEventListener(DispatchedType.Global_UI_AlertMsg, OnAlert);
            EngineLoop.RegisterScene("ChestOpen", () => { });
            base.Dispose();
        }

        /// <summary>
        /// Reads the profile every time instead of caching it, so values are current after
        /// ProfManager.Instance.Initialize reloads it.
        /// </summary>
        private static UserData Data { get { return ProfManager.Instance.DataGameProgress; } }

        /// <summary>Starts the game, gives the user these chests (then runs setup), builds the Home chest panel and lets HomeSubmenu fill it.</summary>
        private static HomeChests HomeWith(ChestBoxesType[] chests, System.Action setup = null)
        {
            StartGame();
            foreach (ChestBoxesType c in chests) Data.AddChest(c);
            if (setup != null) setup();
            HomeChests home = ChestScenes.BuildHome();
            // The refresh is dispatched only after the panel exists, so HomeSubmenu has slots to
            // fill when it reacts.
            GameStream<DispatchedType>.DispatchEvent(DispatchedType.Global_TimingRefresh);
            Frames(2);
            return home;
        }

        private static void Tap(Chest chest)
        {
            // Calls the chest's OnMouseDown handler directly instead of simulating a pointer. The
            // two frames that follow let the window or scene respond.
            EngineLoop.CallMessage(chest, "OnMouseDown");
            Frames(2);
        }

        private static ChestModeType ModeAt(int slot) { return Data.GetChestAtSlot(slot).CurrentMode; }

        [Fact]
        public void HomeShowsEachSavedChestInItsMode()
        {
            // Slot 0 stays idle, slot 1 gets a running countdown, slot 2 is marked ready and slot
            // 3 remains empty.
            HomeChests home = HomeWith(new[] { ChestBoxesType.TYPE1, ChestBoxesType.TYPE2, ChestBoxesType.TYPE3 }, () =>
            {
                Data.LaunchTimingOpenChest(1);
                Data.ChangeChestMode(2, ChestModeType.ReadyToOpen);
            });

            Assert.Equal("Idle", home.State(0));
            // An idle TYPE1 shows its full duration as "10m", the same 10 minutes as the window's
            // start button and the 595–600 second countdown.
            Assert.Equal("10m", home.TimerText(0).Trim());
            Assert.Equal("InTimingOpen", home.State(1));
            // The running countdown must read between 00:29:50 and 00:29:59, meaning only seconds
            // have passed since it was launched.
            Assert.Matches("^00:29:5\\d$", home.TimerText(1));
            Assert.Equal("ReadyToOpen", home.State(2));
            Assert.Null(home.TimerText(2));
            Assert.Null(home.ChestAt(3));
            // An empty slot shows its "Empty" child, and a filled slot hides it.
            Assert.True(home.Slots[3].transform.Find("Empty").gameObject.activeSelf);
            Assert.False(home.Slots[0].transform.Find("Empty").gameObject.activeSelf);
        }

        [Fact]
        public void StartOpeningSetsTheTimerAndASecondChestIsRefused()
        {
            HomeChests home = HomeWith(new[] { ChestBoxesType.TYPE1, ChestBoxesType.TYPE2 });

            Tap(home.ChestAt(0));
            home.Window.Btn_StartOpenTimingProcess();
            Frames(2);

            Assert.Equal(ChestModeType.TimingCountDown, ModeAt(0));
            // About 600 seconds, so starting TYPE1 begins a 10 minute countdown that is stored in
            // PlayerPrefs under "gameTimer".
            Assert.InRange(TimeStamper.GetSecRemaining(), 595, 600);
            Assert.True(PlayerPrefs.HasKey("gameTimer"));
            Assert.Equal("InTimingOpen", home.State(0));
            Assert.Equal("TimingOpen", home.Window.CurrentState.GetType().Name);
            Assert.Empty(_alerts);

            // A second start while one countdown runs must raise NotAllowBoxOpen and leave the
            // second chest Idle. The first timer keeps running, as the 590–600 range shows.
            Tap(home.ChestAt(1));
            home.Window.Btn_StartOpenTimingProcess();
            Frames(2);

            Assert.Equal(new[] { Settings.AlertMessages[AlertMsgType.NotAllowBoxOpen].Value }, _alerts);
            Assert.Equal(ChestModeType.Idle, ModeAt(1));
            Assert.Equal("Idle", home.State(1));
            Assert.InRange(TimeStamper.GetSecRemaining(), 590, 600);

            // Both modes were saved.
            ProfManager.Instance.Initialize();
            Assert.Equal(ChestModeType.TimingCountDown, ModeAt(0));
            Assert.Equal(ChestModeType.Idle, ModeAt(1));
        }

        [Fact]
        public void CountdownEndsInAReadyChestThatIsSavedAndLosesItsTimer()
        {
            HomeChests home = HomeWith(new[] { ChestBoxesType.TYPE1 }, () => Data.LaunchTimingOpenChest(0));
            // One frame that covers about ten seconds, as the 00:09:40–00:09:59 reading that
            // follows shows.
            Frames(1, 10f);
            Assert.Matches("^00:09:[45]\\d$", home.TimerText(0));

            TimeStamper.ResetCountDown();
            // After the countdown is reset, a 600 second frame runs out the full 10 minutes. The
            // two ordinary frames that follow let the chest switch state.
            Frames(1, 600f);
            Frames(2);

            Assert.Equal("ReadyToOpen", home.State(0));
            Assert.Null(home.TimerText(0));
            // A ready chest turns on its "_fx_openChest" child, the one ChestPrefab creates under
            // that name.
            Assert.True(home.ChestAt(0).transform.Find("_fx_openChest").gameObject.activeSelf);
            ProfManager.Instance.Initialize();
            Assert.Equal(ChestModeType.ReadyToOpen, ModeAt(0));
        }

        [Fact]
        public void TappingAnIdleChestOpensTheInfoWindowWithItsContents()
        {
            HomeChests home = HomeWith(new[] { ChestBoxesType.TYPE1 });

            Tap(home.ChestAt(0));

            System.Collections.Generic.Dictionary<int, string> loc = Localizator.LocalizationDictionary[Settings.CurrentLanguage];
            Assert.True(home.Window.gameObject.activeSelf);
            Assert.Equal("Idle", home.Window.CurrentState.GetType().Name);
            Assert.Equal(loc[112], SceneParts.Shown(home.Window, "_chestTitle"));
            Assert.Equal("50", SceneParts.Shown(home.Window, "_reward_gold_tField"));
            // TYPE1 lists 50 gold and 3 cards, while the "Cards" manager holds a single card item.
            Assert.Equal("3", SceneParts.Shown(home.Window, "_reward_cardQuantity_tField"));
            Assert.Equal("10 " + loc[14], SceneParts.Shown(home.Window.BtnStartOpening, "_value"));
            Assert.True(home.Window.BtnStartOpening.gameObject.activeSelf);
            Assert.False(home.Window.BtnSpeedUp.gameObject.activeSelf);
            Assert.False(home.Window.BtnCrystalPay.gameObject.activeSelf);
            Assert.Equal(1, home.Window.transform.Find("Cards").childCount);
        }

        [Fact]
        public void SpeedUpByVideoShortensTheTimerAndReturnsToMain()
        {
            // Loading the reward video scene builds only a RewardVideoScene component; the test
            // expects that scene to return to "Main" by itself.
            EngineLoop.RegisterScene("Scenes/AppodealRewardVideo", () => new GameObject("RewardVideo").AddComponent<RewardVideoScene>());
            HomeChests home = HomeWith(new[] { ChestBoxesType.TYPE1 });
            Tap(home.ChestAt(0));
            home.Window.Btn_StartOpenTimingProcess();
            Frames(2);
            // Tapping again after the countdown started reopens the window in its timing state,
            // where the speed-up button is interactable.
            Tap(home.ChestAt(0));
            Assert.True(home.Window.BtnSpeedUp.GetComponent<UnityEngine.UI.Button>().interactable);

            home.Window.Btn_SpeedUp();

            Assert.Equal("AppodealRewardVideo", SceneManager.GetActiveScene().name);
            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "Main", 10));
            // The speed-up video cuts the roughly 600 remaining seconds down to about 300.
            Assert.InRange(TimeStamper.GetSecRemaining(), 290, 300);
        }

        [Fact]
        public void InstantOpenChargesCrystalsOrAlertsWhenThereAreTooFew()
        {
            HomeChests home = HomeWith(new[] { ChestBoxesType.TYPE1 });
            Tap(home.ChestAt(0));
            home.Window.Btn_StartOpenTimingProcess();
            Frames(2);
            Tap(home.ChestAt(0));

            // With no crystals, instant open raises NotEnoughCrystals, leaves the timer and the
            // balance of 0 unchanged and keeps the window open.
            home.Window.Btn_UseCrystal();
            Frames(3);

            Assert.Equal(new[] { Settings.AlertMessages[AlertMsgType.NotEnoughCrystals].Value }, _alerts);
            Assert.InRange(TimeStamper.GetSecRemaining(), 590, 600);
            Assert.Equal(0, FirebaseRDB.Instance.UserCurrency[CurrencyType.Crystals]);
            Assert.True(home.Window.gameObject.activeSelf);

            // Seven crystals added, 2 left afterwards: instant open at about 600 seconds remaining
            // costs 5. The countdown drops to 0 and no second alert appears.
            Data.AddCurrency(CurrencyType.Crystals, 7);
            Frames(2);
            home.Window.Btn_UseCrystal();
            Frames(5);

            Assert.Equal(2, FirebaseRDB.Instance.UserCurrency[CurrencyType.Crystals]);
            Assert.Equal(0, TimeStamper.GetSecRemaining());
            Assert.False(home.Window.gameObject.activeSelf);
            Assert.Single(_alerts);
            // The chest object may be rebuilt after the instant open, so this waits until a chest
            // is present again and is ReadyToOpen.
            Assert.True(RunUntil(() => home.ChestAt(0) != null && home.State(0) == "ReadyToOpen", 10));
            Assert.Equal(ChestModeType.ReadyToOpen, ModeAt(0));
        }

        [Fact]
        public void OpeningAReadyChestGrantsGoldAndCardsAndLoadsTheCardScene()
        {
            bool chestOpenLoaded = false;
            // The flag proves the "ChestOpen" builder actually ran, beyond the active scene name
            // changing.
            EngineLoop.RegisterScene("ChestOpen", () => chestOpenLoaded = true);
            HomeChests home = HomeWith(new[] { ChestBoxesType.TYPE2 }, () => Data.ChangeChestMode(0, ChestModeType.ReadyToOpen));
            int gold = FirebaseRDB.Instance.UserCurrency[CurrencyType.Gold];

            Tap(home.ChestAt(0));

            Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "ChestOpen", 120));
            Assert.True(chestOpenLoaded);
            // Opening empties slot 0 and records TYPE2 as the last chest. TYPE2 grants 150 gold,
            // which is added to the balance right away.
            Assert.Null(Data.GetChestAtSlot(0));
            Assert.Equal(ChestBoxesType.TYPE2, Data.LastChestOpenedType);
            Assert.Equal(150, Data.TempChestGoldGiveaway);
            Assert.Equal(gold + 150, FirebaseRDB.Instance.UserCurrency[CurrencyType.Gold]);
            int cards = 0;
            foreach (var w in Data.TempChestGiveaway) cards += w.Quantity;
            foreach (var a in Data.TempChestArmorGiveaway) cards += a.Quantity;
            // TYPE2 gives 6 cards in total, summed over weapon and armor giveaways.
            Assert.Equal(6, cards);
            ProfManager.Instance.Initialize();
            Assert.Null(Data.GetChestAtSlot(0));
        }
    }
}
