/*
 * Builds, in code, the object graphs that the chest tests need from the Main, "ChestOpen" and
 * "EndScene" scenes, and returns handles for assertions. Each builder creates a root through
 * Inactive, adds components, wires their private fields by name with the SceneParts helpers,
 * registers any prefabs with EngineLoop, and only then calls SetActive(true). Because Unity runs
 * Awake and OnEnable on activation, the components start with every field filled. BuildHome also
 * finishes by calling HomeSubmenu.Init. HomeChests and EndSceneObjects only hold references to
 * what was built, and their helpers read the live scene each time.
 */
using System;
using System.Reflection;
using ChestBox;
using ChestBox.Components;
using ChestBox.UI;
using ChestBox.UI.Components;
using ChestBox.UI.Components.RewardsCards;
using DragonBones;
using EndScene;
using EndScene.Reward;
using EndScene.Reward.AdditionalReward;
using EndScene.WarriorsStatistics;
using GameplayCore.UI.Core;
using GiveCardChestScene.CardManager;
using GiveCardChestScene.TapManager;
using MainMenu.Submenu.Home;
using UnityEngine;
using UnityEngine.UI;
using static Game.Tests.SceneParts;

namespace Game.Tests.Chests
{
    /// <summary>The chest part of the Main scene: HomeSubmenu with its slots, the modal manager and the chest window.</summary>
    internal class HomeChests
    {
        /// <summary>
        /// Slots holds four ChestSlot entries; index i is the profile's chest slot i.
        /// </summary>
        public HomeSubmenu Menu;
        public ChestSlot[] Slots;
        public UIChestModalWindow Window;

        /// <summary>
        /// Returns null when the slot holds no chest, which is how tests detect an empty slot.
        /// </summary>
        public Chest ChestAt(int slot) { return Slots[slot].GetComponentInChildren<Chest>(); }

        /// <summary>
        /// Returns null when the slot has no TimingManager, as with idle-free ready chests,
        /// otherwise the text of its TextMesh "_timeField".
        /// </summary>
        public string TimerText(int slot)
        {
            TimingManager t = Slots[slot].GetComponentInChildren<TimingManager>();
            return t == null ? null : ((TextMesh)Get(t, "_timeField")).text;
        }

        /// <summary>
        /// Throws a NullReferenceException on an empty slot, so callers check ChestAt first.
        /// </summary>
        public string State(int slot) { return ChestAt(slot).CurrentState.GetType().Name; }
    }

    /// <summary>The objects of the EndScene scene.</summary>
    internal class EndSceneObjects
    {
        /// <summary>
        /// Handles on the EndScene objects that the tests read or press.
        /// </summary>
        public SceneController Controller;
        public UIWarriorsStatistics Statistics;
        public GameObject WinPanel, LosePanel, VideoBtn;
        public WinRewardPanel Win;
        public LoseReward Lose;
        public AddReward_Chest LoseChest;
    }

    /// <summary>Builds in code what the Main, "ChestOpen" and "EndScene" scenes hold for the chest tests.</summary>
    internal static class ChestScenes
    {
        /// <summary>
        /// Each of the five fields gets a child named like the field, so tests can find one by
        /// name, such as "_fx_openChest". The BoxCollider2D is what Unity needs to send OnMouseDown
        /// to the chest.
        /// </summary>
        static GameObject ChestPrefab(string name)
        {
            GameObject p = Inactive(name);
            Chest c = p.AddComponent<Chest>();
            foreach (string f in new[] { "_lockerObj", "_closedChestObj", "_openedChestObj", "_fx_openChest", "_fx_treasure" })
                Set(c, f, Child(f, p.transform));
            p.AddComponent<BoxCollider2D>();
            return p;
        }

        /// <summary>
        /// The button's "_value" Text is where the window writes the opening time, such as "10 "
        /// plus a localized unit.
        /// </summary>
        static UIBtnChestComponent ChestButton(GameObject parent, string name)
        {
            GameObject go = Child(name, parent.transform);
            go.AddComponent<Button>();
            UIBtnChestComponent b = go.AddComponent<UIBtnChestComponent>();
            Set(b, "_title", Add<Text>("Title", go.transform));
            Set(b, "_value", Add<Text>("Value", go.transform));
            return b;
        }

        /// <summary>Registers the chest prefabs and builds HomeSubmenu's four slots, the loader and the chest window.</summary>
        public static HomeChests BuildHome()
        {
            // Prefab paths ChestType1 to ChestType3 follow the TYPE1 to TYPE3 numbering.
            for (int i = 1; i <= 3; i++)
                EngineLoop.RegisterPrefab("Others/Chests/ChestType" + i, ChestPrefab("ChestType" + i));

            // The timer prefab pairs a TimingManager with a clock that has big and small arrows
            // and a TextMesh that HomeChests.TimerText reads. The same object is given to every
            // slot as its "_timerPref".
            GameObject timer = new GameObject("Timer");
            TimingManager tm = timer.AddComponent<TimingManager>();
            GameObject clock = Child("Clock", timer.transform);
            ClockComponent cc = clock.AddComponent<ClockComponent>();
            Set(cc, "_bigArrow", Child("Big", clock.transform));
            Set(cc, "_smallArrow", Child("Small", clock.transform));
            Set(tm, "_clockObj", clock);
            Set(tm, "_timeField", Add<TextMesh>("Time", timer.transform));
            EngineLoop.RegisterPrefab("Tests/ChestTimer", timer);

            GameObject root = Inactive("Main");
            // Loader comes from SceneParts and is wired under the Main root.
            Loader(Child("Loader", root.transform));

            HomeChests home = new HomeChests { Slots = new ChestSlot[4] };
            home.Menu = Add<HomeSubmenu>("Home", root.transform);
            // Each slot gets "Empty", "Chests" and "Timers" children for its empty marker, chest
            // container and timer container.
            for (int i = 0; i < 4; i++)
            {
                ChestSlot s = Add<ChestSlot>("Slot" + i, home.Menu.transform);
                Set(s, "_emptySlotGo", Child("Empty", s.transform));
                Set(s, "_chestContainer", Child("Chests", s.transform).transform);
                Set(s, "_timerContainer", Child("Timers", s.transform).transform);
                Set(s, "_timerPref", tm);
                home.Slots[i] = s;
            }
            Set(home.Menu, "_chestBoxSlots", home.Slots);

            GameObject modal = Child("Modal", root.transform);
            GameObject win = Child("ChestWindow", modal.transform);
            win.AddComponent<Image>();
            UIChestModalWindow w = win.AddComponent<UIChestModalWindow>();
            Set(w, "_btnStartOpening", ChestButton(win, "Start"));
            Set(w, "_btnSpeedUp", ChestButton(win, "SpeedUp"));
            Set(w, "_btnCrystalPay", ChestButton(win, "Crystal"));
            ChestTypeImageManager images = Add<ChestTypeImageManager>("Images", win.transform);
            // Structs fills the array field "_chests" with one struct per object array, given as
            // field name and value pairs. Only TYPE1 and TYPE2 get an image here.
            Structs(images, "_chests",
                new object[] { "ChestType", ChestBoxesType.TYPE1, "ChestImage", Add<Image>("Type1", win.transform) },
                new object[] { "ChestType", ChestBoxesType.TYPE2, "ChestImage", Add<Image>("Type2", win.transform) });
            Set(w, "_chestImgManager", images);
            Set(w, "_chestTitle", Add<Text>("Title", win.transform));
            Set(w, "_reward_gold_tField", Add<Text>("Gold", win.transform));
            Set(w, "_reward_cardQuantity_tField", Add<Text>("CardCount", win.transform));
            // CardsRewardManager is given one card item prefab with Simply rarity and a Text value
            // field.
            CardsRewardManager cards = Add<CardsRewardManager>("Cards", win.transform);
            GameObject cardPref = new GameObject("CardItem");
            UICardItem item = cardPref.AddComponent<UICardItem>();
            Set(item, "_cardRarity", WeaponRariryType.Simply);
            Set(item, "_valueField", Add<Text>("Value", cardPref.transform));
            EngineLoop.RegisterPrefab("Tests/CardItem", cardPref);
            Set(cards, "_cardsPrefabs", new[] { item });
            Set(w, "_reward_cardManager", cards);
            TimeComponent tc = Add<TimeComponent>("Timer", win.transform);
            Set(tc, "_timeField", Add<Text>("Text", tc.transform));
            Set(w, "_timerComponent", tc);
            home.Window = w;

            // The modal manager type is looked up by full name in the assembly that holds
            // UIModalWindow and added as a plain Component. Its fields are therefore set by name.
            Type managerType = typeof(UIModalWindow).Assembly.GetType("GameplayCore.UI.Core.UIModalManager");
            Component mm = modal.AddComponent(managerType);
            Set(mm, "_darkScreen", Child("Dark", modal.transform));
            Set(mm, "_sceneBlocker", Child("Blocker", modal.transform));
            // Maps the ChestBoxInfo window type to the chest window, so requests for that type
            // reach w.
            Structs(mm, "_winCollection", new object[] { "WType", UI_ModalWindow_Type.ChestBoxInfo, "UiWindow", w });

            // Activation comes before HomeSubmenu.Init so the menu and slots have already woken.
            // Slots stay empty until the profile is read.
            root.SetActive(true);
            home.Menu.Init(null);
            return home;
        }

        /// <summary>Builds the "ChestOpen" scene: chest armatures, the tap button, the card and GiveCardManager over them.</summary>
        public static void BuildChestOpen()
        {
            // ChestController and GiveCardManager are looked up by name in the game assembly and
            // added as plain Components, so their fields are set by name as well.
            Assembly game = typeof(CardController).Assembly;
            GameObject root = Inactive("ChestOpen");

            GameObject chests = Child("Chests", root.transform);
            Component cc = chests.AddComponent(game.GetType("GiveCardChestScene.ChestManager.ChestController"));
            // One armature entry per chest type TYPE1 to TYPE3.
            Structs(cc, "_chests",
                new object[] { "ChestType", ChestBoxesType.TYPE1, "Armature", Add<UnityArmatureComponent>("Arm1", chests.transform) },
                new object[] { "ChestType", ChestBoxesType.TYPE2, "Armature", Add<UnityArmatureComponent>("Arm2", chests.transform) },
                new object[] { "ChestType", ChestBoxesType.TYPE3, "Armature", Add<UnityArmatureComponent>("Arm3", chests.transform) });

            TapBtnController tap = Add<TapBtnController>("Tap", root.transform);
            Set(tap, "_btnGO", Child("Btn", tap.transform));
            // The tap title TextMesh is what CardSceneTests reads at each pause.
            Set(tap, "_btnTitleField", Add<TextMesh>("Title", tap.transform));

            CardController card = Add<CardController>("Card", root.transform);
            GameObject cg = card.gameObject;
            Structs(card, "_rarityImages", new object[] { "RarType", WeaponRariryType.Simply, "ImgGO", Child("Simply", cg.transform) });
            Set(card, "_raritySpritesToColor", new[] { Add<SpriteRenderer>("Rarity", cg.transform) });
            Set(card, "_goldSpriteGO", Child("Gold", cg.transform));
            Set(card, "_sprite_armor", Add<SpriteRenderer>("Armor", cg.transform));
            Set(card, "_sprite_gun", Add<SpriteRenderer>("Gun", cg.transform));
            Set(card, "_tField_title", Add<TextMesh>("Title", cg.transform));
            Set(card, "_tField_quantity", Add<TextMesh>("Quantity", cg.transform));
            // "_tField_gold_quantity" is the text CardSceneTests checks for the chest's gold.
            Set(card, "_tField_gold_quantity", Add<TextMesh>("GoldQuantity", cg.transform));
            Set(card, "_effectFullChest", Add<ParticleSystem>("Fx", cg.transform));
            GameObject dark = Child("Dark", cg.transform);
            dark.AddComponent<Image>();
            Set(card, "_darkScreenOfLoading", dark);

            // GiveCardManager is added last, after the three controllers it is wired to exist and
            // are filled. Activating the root then starts it.
            Component gm = root.AddComponent(game.GetType("GiveCardChestScene.GiveCardManager"));
            Set(gm, "_chestController", cc);
            Set(gm, "_cardController", card);
            Set(gm, "_tapController", tap);
            root.SetActive(true);
        }

        /// <summary>
        /// Builds an inactive gold and XP reward block; the win panel and the lose panel each get
        /// their own copy.
        /// </summary>
        static AddReward_GoldExp GoldExp(GameObject parent)
        {
            GameObject go = Inactive("AddGoldExp", parent.transform);
            AddReward_GoldExp c = go.AddComponent<AddReward_GoldExp>();
            Set(c, "_goldTField", Add<Text>("Gold", go.transform));
            Set(c, "_expTField", Add<Text>("Xp", go.transform));
            Set(c, "_goldRewardObj", Child("GoldObj", go.transform));
            Set(c, "_expRewardObj", Child("XpObj", go.transform));
            Set(c, "_bgBox", Add<Image>("Bg", go.transform));
            Set(c, "_getBtn", Child("Get", go.transform));
            return c;
        }

        /// <summary>Builds the "EndScene" scene; each panel carries an Image before its reward script, as a UI panel does.</summary>
        public static EndSceneObjects BuildEndScene()
        {
            EndSceneObjects s = new EndSceneObjects();
            GameObject root = Inactive("EndScene");
            s.Controller = root.AddComponent<SceneController>();

            GameObject stats = Child("Statistics", root.transform);
            s.Statistics = stats.AddComponent<UIWarriorsStatistics>();
            // The warrior line prefab gives every statistics row six Text fields plus avatar and
            // highlight Images. UIWarriorsStatistics places rows into the left and right
            // containers.
            GameObject line = new GameObject("Line");
            UIWarriorLine ul = line.AddComponent<UIWarriorLine>();
            foreach (string f in new[] { "_lineCounter", "_playerNameField", "_killsField", "_assistsField", "_deathsField", "_scoreField" })
                Set(ul, f, Add<Text>(f, line.transform));
            Set(ul, "_playerAvatar", Add<Image>("Avatar", line.transform));
            Set(ul, "_highLightLine", Add<Image>("HighLight", line.transform));
            EngineLoop.RegisterPrefab("Tests/WarriorLine", line);
            Set(s.Statistics, "_linePrefab", ul);
            Set(s.Statistics, "_leftContainer", Child("Left", stats.transform).transform);
            Set(s.Statistics, "_rightContainer", Child("Right", stats.transform).transform);

            s.WinPanel = Child("Win", root.transform);
            s.WinPanel.AddComponent<Image>();
            s.Win = s.WinPanel.AddComponent<WinRewardPanel>();
            // Win panel texts include "_chestMsg", where a chest message or the no-free-slot
            // message appears.
            foreach (string f in new[] { "_goldReward", "_expReward", "_raitingReward", "_chestMsg" })
                Set(s.Win, f, Add<Text>(f, s.WinPanel.transform));
            Set(s.Win, "_chestContainerIMG", Add<Image>("Chest", s.WinPanel.transform));
            Set(s.Win, "_chestNoSlotIMG", Add<Image>("NoSlot", s.WinPanel.transform));
            Set(s.Win, "_addRewardController", GoldExp(s.WinPanel));

            s.LosePanel = Child("Lose", root.transform);
            s.LosePanel.AddComponent<Image>();
            s.Lose = s.LosePanel.AddComponent<LoseReward>();
            foreach (string f in new[] { "_goldReward", "_expReward", "_raitingReward" })
                Set(s.Lose, f, Add<Text>(f, s.LosePanel.transform));
            Set(s.Lose, "_addRewardController", GoldExp(s.LosePanel));
            // The lose panel's extra chest block starts inactive; EndSceneTests expects it to turn
            // on only when a free slot exists.
            GameObject chest = Inactive("AddChest", s.LosePanel.transform);
            s.LoseChest = chest.AddComponent<AddReward_Chest>();
            Set(s.LoseChest, "_chestContainerImg", Add<Image>("Chest", chest.transform));
            Set(s.LoseChest, "_bgImg", Add<Image>("Bg", chest.transform));
            Set(s.LoseChest, "_getBtn", Child("Get", chest.transform));
            Set(s.Lose, "_addRewardChestController", s.LoseChest);

            GameObject cont = Child("Continue", root.transform);
            cont.AddComponent<Button>();
            s.VideoBtn = Child("Video", root.transform);
            s.VideoBtn.AddComponent<Button>();
            // SceneController is wired to the statistics, win and lose panels plus the continue
            // and video buttons. OnContinuePress and OnVideoPlayPress drive it in the tests.
            Set(s.Controller, "_warriorStatisticsPanel", stats);
            Set(s.Controller, "_winPanel", s.WinPanel);
            Set(s.Controller, "_losePanel", s.LosePanel);
            Set(s.Controller, "_continueBtn", cont);
            Set(s.Controller, "_videoBtn", s.VideoBtn);
            root.SetActive(true);
            return s;
        }
    }
}
