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

namespace Game.Tests.Chests
{
    /// <summary>The chest part of the Main scene: HomeSubmenu with its slots, the modal manager and the chest window.</summary>
    internal class HomeChests
    {
        public HomeSubmenu Menu;
        public ChestSlot[] Slots;
        public UIChestModalWindow Window;

        public Chest ChestAt(int slot) { return Slots[slot].GetComponentInChildren<Chest>(); }

        public string TimerText(int slot)
        {
            TimingManager t = Slots[slot].GetComponentInChildren<TimingManager>();
            return t == null ? null : ((TextMesh)ChestScenes.Get(t, "_timeField")).text;
        }

        public string State(int slot) { return ChestAt(slot).CurrentState.GetType().Name; }
    }

    /// <summary>The objects of the EndScene scene.</summary>
    internal class EndSceneObjects
    {
        public SceneController Controller;
        public UIWarriorsStatistics Statistics;
        public GameObject WinPanel, LosePanel, VideoBtn;
        public WinRewardPanel Win;
        public LoseReward Lose;
        public AddReward_Chest LoseChest;
    }

    /// <summary>Builds in code what the Main, "ChestOpen" and "EndScene" scenes hold for the chest jobs.</summary>
    internal static class ChestScenes
    {
        public static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new ArgumentException(field);
        }

        public static object Get(object target, string field)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(target);
            }
            throw new ArgumentException(field);
        }

        public static string Text(object target, string field) { return ((Text)Get(target, field)).text; }

        public static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform);
            return go;
        }

        public static T Add<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        /// <summary>Fills an array field of private serializable structs: each row gives the struct's fields as name, value pairs.</summary>
        public static void Structs(object target, string field, params object[][] rows)
        {
            FieldInfo fi = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
            Type st = fi.FieldType.GetElementType();
            Array arr = Array.CreateInstance(st, rows.Length);
            for (int i = 0; i < rows.Length; i++)
            {
                object s = Activator.CreateInstance(st);
                for (int k = 0; k < rows[i].Length; k += 2)
                    st.GetField((string)rows[i][k]).SetValue(s, rows[i][k + 1]);
                arr.SetValue(s, i);
            }
            fi.SetValue(target, arr);
        }

        static GameObject ChestPrefab(string name)
        {
            GameObject p = new GameObject(name);
            p.SetActive(false);
            Chest c = p.AddComponent<Chest>();
            foreach (string f in new[] { "_lockerObj", "_closedChestObj", "_openedChestObj", "_fx_openChest", "_fx_treasure" })
                Set(c, f, Child(p, f));
            p.AddComponent<BoxCollider2D>();
            return p;
        }

        static UIBtnChestComponent ChestButton(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<Button>();
            UIBtnChestComponent b = go.AddComponent<UIBtnChestComponent>();
            Set(b, "_title", Add<Text>(go, "Title"));
            Set(b, "_value", Add<Text>(go, "Value"));
            return b;
        }

        /// <summary>Registers the chest prefabs and builds HomeSubmenu's four slots, the loader and the chest window.</summary>
        public static HomeChests BuildHome()
        {
            for (int i = 1; i <= 3; i++)
                EngineLoop.RegisterPrefab("Others/Chests/ChestType" + i, ChestPrefab("ChestType" + i));

            GameObject timer = new GameObject("Timer");
            TimingManager tm = timer.AddComponent<TimingManager>();
            GameObject clock = Child(timer, "Clock");
            ClockComponent cc = clock.AddComponent<ClockComponent>();
            Set(cc, "_bigArrow", Child(clock, "Big"));
            Set(cc, "_smallArrow", Child(clock, "Small"));
            Set(tm, "_clockObj", clock);
            Set(tm, "_timeField", Add<TextMesh>(timer, "Time"));
            EngineLoop.RegisterPrefab("Tests/ChestTimer", timer);

            GameObject root = new GameObject("Main");
            root.SetActive(false);
            GameObject loader = Child(root, "Loader");
            MySceneLoader ld = loader.AddComponent<MySceneLoader>();
            Set(ld, "_loaderViewer", Child(loader, "Viewer"));
            Set(ld, "_darkCover", Add<Image>(loader, "Cover"));

            HomeChests home = new HomeChests { Slots = new ChestSlot[4] };
            home.Menu = Add<HomeSubmenu>(root, "Home");
            for (int i = 0; i < 4; i++)
            {
                ChestSlot s = Add<ChestSlot>(home.Menu.gameObject, "Slot" + i);
                Set(s, "_emptySlotGo", Child(s.gameObject, "Empty"));
                Set(s, "_chestContainer", Child(s.gameObject, "Chests").transform);
                Set(s, "_timerContainer", Child(s.gameObject, "Timers").transform);
                Set(s, "_timerPref", tm);
                home.Slots[i] = s;
            }
            Set(home.Menu, "_chestBoxSlots", home.Slots);

            GameObject modal = Child(root, "Modal");
            GameObject win = Child(modal, "ChestWindow");
            win.AddComponent<Image>();
            UIChestModalWindow w = win.AddComponent<UIChestModalWindow>();
            Set(w, "_btnStartOpening", ChestButton(win, "Start"));
            Set(w, "_btnSpeedUp", ChestButton(win, "SpeedUp"));
            Set(w, "_btnCrystalPay", ChestButton(win, "Crystal"));
            ChestTypeImageManager images = Add<ChestTypeImageManager>(win, "Images");
            Structs(images, "_chests",
                new object[] { "ChestType", ChestBoxesType.TYPE1, "ChestImage", Add<Image>(win, "Type1") },
                new object[] { "ChestType", ChestBoxesType.TYPE2, "ChestImage", Add<Image>(win, "Type2") });
            Set(w, "_chestImgManager", images);
            Set(w, "_chestTitle", Add<Text>(win, "Title"));
            Set(w, "_reward_gold_tField", Add<Text>(win, "Gold"));
            Set(w, "_reward_cardQuantity_tField", Add<Text>(win, "CardCount"));
            CardsRewardManager cards = Add<CardsRewardManager>(win, "Cards");
            GameObject cardPref = new GameObject("CardItem");
            UICardItem item = cardPref.AddComponent<UICardItem>();
            Set(item, "_cardRarity", WeaponRariryType.Simply);
            Set(item, "_valueField", Add<Text>(cardPref, "Value"));
            EngineLoop.RegisterPrefab("Tests/CardItem", cardPref);
            Set(cards, "_cardsPrefabs", new[] { item });
            Set(w, "_reward_cardManager", cards);
            TimeComponent tc = Add<TimeComponent>(win, "Timer");
            Set(tc, "_timeField", Add<Text>(tc.gameObject, "Text"));
            Set(w, "_timerComponent", tc);
            home.Window = w;

            Type managerType = typeof(UIModalWindow).Assembly.GetType("GameplayCore.UI.Core.UIModalManager");
            Component mm = modal.AddComponent(managerType);
            Set(mm, "_darkScreen", Child(modal, "Dark"));
            Set(mm, "_sceneBlocker", Child(modal, "Blocker"));
            Structs(mm, "_winCollection", new object[] { "WType", UI_ModalWindow_Type.ChestBoxInfo, "UiWindow", w });

            root.SetActive(true);
            home.Menu.Init(null);
            return home;
        }

        /// <summary>Builds the "ChestOpen" scene: chest armatures, the tap button, the card and GiveCardManager over them.</summary>
        public static void BuildChestOpen()
        {
            Assembly game = typeof(CardController).Assembly;
            GameObject root = new GameObject("ChestOpen");
            root.SetActive(false);

            GameObject chests = Child(root, "Chests");
            Component cc = chests.AddComponent(game.GetType("GiveCardChestScene.ChestManager.ChestController"));
            Structs(cc, "_chests",
                new object[] { "ChestType", ChestBoxesType.TYPE1, "Armature", Add<UnityArmatureComponent>(chests, "Arm1") },
                new object[] { "ChestType", ChestBoxesType.TYPE2, "Armature", Add<UnityArmatureComponent>(chests, "Arm2") },
                new object[] { "ChestType", ChestBoxesType.TYPE3, "Armature", Add<UnityArmatureComponent>(chests, "Arm3") });

            TapBtnController tap = Add<TapBtnController>(root, "Tap");
            Set(tap, "_btnGO", Child(tap.gameObject, "Btn"));
            Set(tap, "_btnTitleField", Add<TextMesh>(tap.gameObject, "Title"));

            CardController card = Add<CardController>(root, "Card");
            GameObject cg = card.gameObject;
            Structs(card, "_rarityImages", new object[] { "RarType", WeaponRariryType.Simply, "ImgGO", Child(cg, "Simply") });
            Set(card, "_raritySpritesToColor", new[] { Add<SpriteRenderer>(cg, "Rarity") });
            Set(card, "_goldSpriteGO", Child(cg, "Gold"));
            Set(card, "_sprite_armor", Add<SpriteRenderer>(cg, "Armor"));
            Set(card, "_sprite_gun", Add<SpriteRenderer>(cg, "Gun"));
            Set(card, "_tField_title", Add<TextMesh>(cg, "Title"));
            Set(card, "_tField_quantity", Add<TextMesh>(cg, "Quantity"));
            Set(card, "_tField_gold_quantity", Add<TextMesh>(cg, "GoldQuantity"));
            Set(card, "_effectFullChest", Add<ParticleSystem>(cg, "Fx"));
            GameObject dark = Child(cg, "Dark");
            dark.AddComponent<Image>();
            Set(card, "_darkScreenOfLoading", dark);

            Component gm = root.AddComponent(game.GetType("GiveCardChestScene.GiveCardManager"));
            Set(gm, "_chestController", cc);
            Set(gm, "_cardController", card);
            Set(gm, "_tapController", tap);
            root.SetActive(true);
        }

        static AddReward_GoldExp GoldExp(GameObject parent)
        {
            GameObject go = Child(parent, "AddGoldExp");
            go.SetActive(false);
            AddReward_GoldExp c = go.AddComponent<AddReward_GoldExp>();
            Set(c, "_goldTField", Add<Text>(go, "Gold"));
            Set(c, "_expTField", Add<Text>(go, "Xp"));
            Set(c, "_goldRewardObj", Child(go, "GoldObj"));
            Set(c, "_expRewardObj", Child(go, "XpObj"));
            Set(c, "_bgBox", Add<Image>(go, "Bg"));
            Set(c, "_getBtn", Child(go, "Get"));
            return c;
        }

        /// <summary>Builds the "EndScene" scene; each panel carries an Image before its reward script, as a UI panel does.</summary>
        public static EndSceneObjects BuildEndScene()
        {
            EndSceneObjects s = new EndSceneObjects();
            GameObject root = new GameObject("EndScene");
            root.SetActive(false);
            s.Controller = root.AddComponent<SceneController>();

            GameObject stats = Child(root, "Statistics");
            s.Statistics = stats.AddComponent<UIWarriorsStatistics>();
            GameObject line = new GameObject("Line");
            UIWarriorLine ul = line.AddComponent<UIWarriorLine>();
            foreach (string f in new[] { "_lineCounter", "_playerNameField", "_killsField", "_assistsField", "_deathsField", "_scoreField" })
                Set(ul, f, Add<Text>(line, f));
            Set(ul, "_playerAvatar", Add<Image>(line, "Avatar"));
            Set(ul, "_highLightLine", Add<Image>(line, "HighLight"));
            EngineLoop.RegisterPrefab("Tests/WarriorLine", line);
            Set(s.Statistics, "_linePrefab", ul);
            Set(s.Statistics, "_leftContainer", Child(stats, "Left").transform);
            Set(s.Statistics, "_rightContainer", Child(stats, "Right").transform);

            s.WinPanel = Child(root, "Win");
            s.WinPanel.AddComponent<Image>();
            s.Win = s.WinPanel.AddComponent<WinRewardPanel>();
            foreach (string f in new[] { "_goldReward", "_expReward", "_raitingReward", "_chestMsg" })
                Set(s.Win, f, Add<Text>(s.WinPanel, f));
            Set(s.Win, "_chestContainerIMG", Add<Image>(s.WinPanel, "Chest"));
            Set(s.Win, "_chestNoSlotIMG", Add<Image>(s.WinPanel, "NoSlot"));
            Set(s.Win, "_addRewardController", GoldExp(s.WinPanel));

            s.LosePanel = Child(root, "Lose");
            s.LosePanel.AddComponent<Image>();
            s.Lose = s.LosePanel.AddComponent<LoseReward>();
            foreach (string f in new[] { "_goldReward", "_expReward", "_raitingReward" })
                Set(s.Lose, f, Add<Text>(s.LosePanel, f));
            Set(s.Lose, "_addRewardController", GoldExp(s.LosePanel));
            GameObject chest = Child(s.LosePanel, "AddChest");
            chest.SetActive(false);
            s.LoseChest = chest.AddComponent<AddReward_Chest>();
            Set(s.LoseChest, "_chestContainerImg", Add<Image>(chest, "Chest"));
            Set(s.LoseChest, "_bgImg", Add<Image>(chest, "Bg"));
            Set(s.LoseChest, "_getBtn", Child(chest, "Get"));
            Set(s.Lose, "_addRewardChestController", s.LoseChest);

            GameObject cont = Child(root, "Continue");
            cont.AddComponent<Button>();
            s.VideoBtn = Child(root, "Video");
            s.VideoBtn.AddComponent<Button>();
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
