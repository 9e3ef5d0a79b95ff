/*
 * Builds in code the menu objects the tests need, as prefabs and the Main scene would hold them.
 * Each builder adds components under a parent, fills their private serialized fields by name
 * through SceneParts.Set, and registers template objects with EngineLoop under a path so the game
 * can load them. Callers build under an inactive root and activate it afterwards, so components
 * start with every field already filled. Auto and Part fill the remaining fields by reflection,
 * recursing into the game's own component types. WriteProfile and RestoreSettings prepare the
 * stored profile and reset the Settings statics around a test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using MainMenu;
using MainMenu.MenuBtn;
using MainMenu.Submenu.Arsenal;
using ChestBox;
using ChestBox.Components;
using DragonBones;
using GameplayCore.UI.AvatarSelection;
using MainMenu.Submenu.Cards;
using MainMenu.Submenu.Cards.SwipeSystem;
using MainMenu.Submenu.Cards.Wagon;
using MainMenu.Submenu.Cards.Wagon.ArmorDeck;
using MainMenu.Submenu.Cards.Wagon.ItemCard;
using MainMenu.Submenu.Cards.Wagon.ItemCardDetailed;
using MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker;
using MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker.ArmorChecker;
using MainMenu.Submenu.Cards.Wagon.ItemCardDetailed.Components.SelectorChecker.WeaponChecker;
using MainMenu.Submenu.Cards.Wagon.ItemCardSkin;
using MainMenu.Submenu.Cards.Wagon.ItemCardSkinDetailed;
using MainMenu.Submenu.Cards.Wagon.MyDeck;
using MainMenu.Submenu.Cards.Wagon.OtherComponents;
using MainMenu.Submenu.Cards.Wagon.SkinsDeck;
using MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.SkinsTag;
using MainMenu.Submenu.Cards.Wagon.SkinsDeck.Components.WeaponTag;
using MainMenu.Submenu.Cards.Wagon.WeaponDeck;
using MainMenu.Submenu.CORE;
using MainMenu.Submenu.Home;
using MainMenu.Submenu.Home.Btns;
using MainMenu.Submenu.Home.Warrior;
using MainMenu.Submenu.Rating;
using UnityEngine;
using UnityEngine.UI;
using static Game.Tests.SceneParts;

namespace Game.Tests.Menu
{
    /// <summary>Builds in code the parts of the Main scene that the menu tests use.</summary>
    internal static class MenuScene
    {
        /// <summary>
        /// The JSON uses single quotes, which Json.NET parses. It holds one user, user-1, with nick
        /// Tester, zero XP and currency, one armour card and four weapon cards; tests change it
        /// through WriteProfile.
        /// </summary>
        private const string Profile = @"{ 'BuildVersion': 'v0.2.11.1', 'raiting': { '0_0': { 'ID': 'user-1', 'nick': 'Tester' } },
  'users': { 'user-1': {
    'Attr': { 'CritChn': 5, 'CritDmg': 100, 'Luck': 0, 'Reset': 0 },
    'Cards': { 'Armors': { 'Card_0': { 'Lvl': 0, 'Points': 0, 'Type': 'GreySet_Simple', 'Warrior': 'Bull' } },
      'Weapons': { 'Card_0': { 'Lvl': 0, 'Points': 0, 'Rar': 'Simply', 'Type': 'AK47' },
        'Card_1': { 'Lvl': 0, 'Points': 0, 'Rar': 'Simply', 'Type': 'AWP' },
        'Card_2': { 'Lvl': 0, 'Points': 0, 'Rar': 'Simply', 'Type': 'Bazooka' },
        'Card_3': { 'Lvl': 0, 'Points': 0, 'Rar': 'Simply', 'Type': 'ShotGun' } } },
    'CountID': 'RegCount_0', 'Currency': { 'Crystals': 0, 'Gold': 0 }, 'NickNames': [ 'Tester' ],
    'Statistics': { 'A': 0, 'B': 0, 'C': 0, 'D': 0, 'K': 0, 'R': 0 }, 'XP': 0 } } }";

        /// <summary>Writes the cloud database with an existing profile of user-1, changed by edit (user record, root).</summary>
        public static void WriteProfile(string dbFile, Action<JObject, JObject> edit)
        {
            // The edit callback gets the user-1 record first and the whole root second, so a test
            // can change either before the file is written; the tests call this before StartGame
            // so the game reads the edited file.
            JObject root = JObject.Parse(Profile);
            edit((JObject)root["users"]["user-1"], root);
            File.WriteAllText(dbFile, root.ToString());
        }

        /// <summary>Puts back the Settings statics that the menu tests change, as Settings.cs starts them.</summary>
        public static void RestoreSettings()
        {
            // Only these fields are reset; any other Settings static a test changes stays changed
            // for later tests.
            Settings.QuickMode = false;
            Settings.CurrentGameMode = SelectedGameType.SingleMode_Casual;
            Settings.TotalBots = 5;
            Settings.RoundSeconds = 240;
            Settings.CurrentMap = MapGame.Aztec;
            Settings.CurrentLanguage = Localizator.LanguageType.English;
            Settings.UseScreenAiming = false;
        }

        /// <summary>Makes an object built inactive a prefab asset (a serialized prefab reference or a Resources path).</summary>
        public static T Prefab<T>(T part, string path = null) where T : Component
        {
            // Without a path the object is registered as "Tests/" plus its name, e.g. an object
            // named "RatingLine" becomes "Tests/RatingLine".
            EngineLoop.RegisterPrefab(path ?? "Tests/" + part.gameObject.name, part.gameObject);
            return part;
        }

        /// <summary>Fills an ASubmenu.AnimStruct field: the object that slides, its out and in positions.</summary>
        public static GameObject Anim(object submenu, string field, Transform parent, Vector3 outPos, Vector3 inPos)
        {
            // The moving object is a child named after the field, which is how tests find it
            // again, e.g. Find("_banner").
            GameObject moving = Child(field, parent);
            FieldInfo fi = submenu.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
            // If AnimStruct is a value type, the field writes below change the boxed copy, so that
            // box is what gets stored back into the submenu at the end.
            object anim = Activator.CreateInstance(fi.FieldType);
            anim.GetType().GetField("MovingObect").SetValue(anim, moving);
            anim.GetType().GetField("OutPos").SetValue(anim, outPos);
            // Both aspect-ratio in positions get the same value, so the slide ends at inPos
            // whatever the screen shape.
            anim.GetType().GetField("InPos16x9").SetValue(anim, inPos);
            anim.GetType().GetField("InPos4x3").SetValue(anim, inPos);
            fi.SetValue(submenu, anim);
            return moving;
        }

        public static ArsenalSubmenu Arsenal(Transform parent)
        {
            ArsenalSubmenu s = Add<ArsenalSubmenu>("Arsenal", parent);
            // Out at y 10 and in at zero; MenuNavigationTests checks the banner at these two
            // heights.
            Anim(s, "_banner", s.transform, new Vector3(0, 10, 0), Vector3.zero);
            foreach (string f in new[] { "_tMesh_nickName", "_tMesh_regID", "_tMesh_level", "_tMesh_kills", "_tMesh_assists",
                "_tMesh_deaths", "_tMesh_raiting", "_tMesh_critDmg", "_tMesh_critCh" })
                Set(s, f, Add<TextMesh>(f, s.transform));
            return s;
        }

        public static RatingSubmenu Rating(Transform parent)
        {
            RatingSubmenu s = Add<RatingSubmenu>("Rating", parent);
            Anim(s, "_body", s.transform, new Vector3(0, 10, 0), Vector3.zero);
            GameObject line = Inactive("RatingLine");
            RatingLine rl = line.AddComponent<RatingLine>();
            foreach (string f in new[] { "_tfield_count", "_tfield_nick", "_tfield_rating" })
                Set(rl, f, Add<Text>(f, line.transform));
            Set(s, "_rLine_pref", Prefab(rl));
            Set(s, "_loadingGo", Child("Loading", s.transform));
            Set(s, "_itemsContainer", Child("Items", s.transform).transform);
            Set(s, "_tfield_currPosition", Add<Text>("Position", s.transform));
            return s;
        }

        /// <summary>The warrior plate's level bar with its avatar panel.</summary>
        public static UIWarriorData WarriorData(Transform parent)
        {
            UIWarriorData data = Add<UIWarriorData>("WarriorData", parent);
            Transform t = data.transform;
            Set(data, "_avatarSprite", Add<Image>("Avatar", t));
            Set(data, "_progressBar", Add<Image>("Bar", t));
            foreach (string f in new[] { "_nickName", "_lvl", "_progressLvl" })
                Set(data, f, Add<Text>(f, t));
            Set(data, "_fx_levelUp", Child("FX", t));
            // _cameraSet is an array field, so it gets a one-element array.
            Set(data, "_cameraSet", new[] { Add<Camera>("Cam", t) });

            GameObject prefab = Inactive("AvatarButton");
            prefab.AddComponent<Button>();
            UIAvatarButton btn = prefab.AddComponent<UIAvatarButton>();
            Set(btn, "_checker", Child("Checker", prefab.transform));
            Set(btn, "_imageComponent", Add<Image>("Img", prefab.transform));

            // The avatar panel is a child of the plate; tests reach it through
            // _avatarSelectionPanel and then its _listAvatars.
            UIAvatarPanel panel = Add<UIAvatarPanel>("AvatarPanel", t);
            Set(panel, "_avatarPrefab", Prefab(btn));
            Set(panel, "_listAvatars", Child("List", panel.transform).transform);
            Set(panel, "_doneBtn", Add<Button>("Done", panel.transform));
            Set(data, "_avatarSelectionPanel", panel);
            return data;
        }

        /// <summary>Registers the chest prefabs that the home screen places in its slots.</summary>
        public static void RegisterChests()
        {
            // Registers three chest types under Others/Chests/ChestType1 to ChestType3; each Chest
            // gets one child object for each of its five fields.
            for (int i = 1; i <= 3; i++)
            {
                GameObject go = Inactive("ChestType" + i);
                Chest chest = go.AddComponent<Chest>();
                foreach (string f in new[] { "_lockerObj", "_closedChestObj", "_openedChestObj", "_fx_openChest", "_fx_treasure" })
                    Set(chest, f, Child(f, go.transform));
                Prefab(chest, "Others/Chests/ChestType" + i);
            }
        }

        public static FightBtn FightButton(GameObject go, bool useLobby)
        {
            // Unity sends OnMouseDown only to objects with a collider, so each fight button gets a
            // BoxCollider2D.
            go.AddComponent<BoxCollider2D>();
            FightBtn b = go.AddComponent<FightBtn>();
            b.UseLobby = useLobby;
            Set(b, "_unPressed", Child("Up", go.transform));
            Set(b, "_pressed", Child("Down", go.transform));
            return b;
        }

        public static HomeSubmenu Home(Transform parent)
        {
            // The chest prefabs are registered each time a home submenu is built, before the slots
            // that use them.
            RegisterChests();
            HomeSubmenu home = Add<HomeSubmenu>("Home", parent);
            Transform t = home.transform;
            // The block starts hidden; HomeTests expects it shown after opening with pending
            // rewards and hidden again once they are done.
            GameObject block = Child("Block", t);
            block.AddComponent<Image>();
            block.SetActive(false);
            Set(home, "_blockScreenGO", block);
            Anim(home, "_boxHolder", t, new Vector3(-10, 0, 0), Vector3.zero);
            // The plate holds both the step-reward warrior data and the dressed warrior built
            // below.
            GameObject plate = Anim(home, "_plate", t, new Vector3(10, 0, 0), Vector3.zero);
            // The fight and lobby buttons both stay at zero and differ only in UseLobby.
            FightButton(Anim(home, "_fightBtn", t, Vector3.zero, Vector3.zero), false);
            FightButton(Anim(home, "_lobbyBtn", t, Vector3.zero, Vector3.zero), true);

            // The timer is made at scene root rather than under home, switched off before its
            // fields are set, and then registered as a prefab; all four slots share it as
            // _timerPref.
            TimingManager timer = Child("Timer", null).AddComponent<TimingManager>();
            timer.gameObject.SetActive(false);
            Set(timer, "_clockObj", Child("Clock", timer.transform));
            Set(timer, "_timeField", Add<TextMesh>("Time", timer.transform));
            Prefab(timer);

            GameObject chestPanel = Child("ChestPanel", t);
            // Four slots, Slot0 to Slot3, each with Empty, Chest and Timer children; HomeTests
            // finds a stored chest under Slot0/Chest and checks Slot1/Empty.
            ChestSlot[] slots = new ChestSlot[4];
            for (int i = 0; i < 4; i++)
            {
                slots[i] = Add<ChestSlot>("Slot" + i, chestPanel.transform);
                Set(slots[i], "_emptySlotGo", Child("Empty", slots[i].transform));
                Set(slots[i], "_chestContainer", Child("Chest", slots[i].transform).transform);
                Set(slots[i], "_timerContainer", Child("Timer", slots[i].transform).transform);
                Set(slots[i], "_timerPref", timer);
            }
            Set(home, "_chestBoxSlots", slots);
            Set(home, "_chestPanel", chestPanel);

            StepUpgrades steps = Add<StepUpgrades>("StepRewards", t);
            // The step reward panel gets its own UIWarriorData under the plate.
            Set(steps, "_uiWarriorXP", WarriorData(plate.transform));
            foreach (string f in new[] { "_goldTF", "_crystalTF", "_healthTF" })
                Set(steps, f, Add<TextMesh>(f, steps.transform));
            Set(home, "_stepRewardPanel", steps);

            DressWarrior dress = Add<DressWarrior>("Warrior", plate.transform);
            // The Weapon container is a sibling of the Bull body, which HomeTests uses to find the
            // weapon starting from the armature.
            Set(dress, "_bodyWarrior", Add<UnityArmatureComponent>("Bull", dress.transform));
            Set(dress, "_weaponContainer", Child("Weapon", dress.transform).transform);
            Set(home, "_plateWarrior", dress);
            return home;
        }

        /// <summary>
        /// Fills the unset serialized object fields of a part built in code, as a prefab holds them: a child per
        /// field with that component (on an object with an Image, and a Button for button parts), filled the same
        /// way; GameObject arrays get two children, other arrays stay empty.
        /// </summary>
        public static T Auto<T>(T part) where T : Component
        {
            // Walks from the part's own type up to, but not including, MonoBehaviour; DeclaredOnly
            // keeps each field to the type that declares it, so inherited fields are visited once.
            for (Type t = part.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // A field is filled only if Unity would serialize it (public or
                    // [SerializeField]) and it is still null; value-type fields box to non-null
                    // and are always skipped, as are fields a builder already set.
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(part) != null) continue;
                    Type ft = f.FieldType;
                    // For a GameObject field named _icon this makes a child "_icon"; a
                    // GameObject[] field of that name gets "_icon0" and "_icon1".
                    if (ft == typeof(GameObject)) f.SetValue(part, Child(f.Name, part.transform));
                    else if (ft == typeof(Transform)) f.SetValue(part, Child(f.Name, part.transform).transform);
                    else if (ft == typeof(GameObject[])) f.SetValue(part, new[] { Child(f.Name + "0", part.transform), Child(f.Name + "1", part.transform) });
                    else if (ft.IsArray) f.SetValue(part, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract) f.SetValue(part, Part(ft, f.Name, part.transform));
                }
            return part;
        }

        private static Component Part(Type type, string name, Transform parent)
        {
            GameObject go = Child(name, parent);
            if (type == typeof(Camera)) return go.AddComponent<Camera>();
            // Graphic types such as Text or Image get no extra Image, since Unity allows one
            // Graphic per object; every other part sits on an object with an Image.
            if (!typeof(Graphic).IsAssignableFrom(type)) go.AddComponent<Image>();
            if (typeof(UISimpleButtonWithTitle).IsAssignableFrom(type) || typeof(ACheckerObj).IsAssignableFrom(type)) go.AddComponent<Button>();
            Component c = go.AddComponent(type);
            // Only the game's own types, from the assembly of MenuManager, are filled recursively;
            // Unity and library components are returned as they are.
            return c.GetType().Assembly == typeof(MenuManager).Assembly ? Auto(c) : c;
        }

        /// <summary>Builds an inactive prefab of type T, auto-filled, with extra parts, and registers it under path.</summary>
        public static T NewPrefab<T>(string path, Action<T> extra = null) where T : Component
        {
            // The object is named after the last path segment, e.g. "UI/WeaponCard" gives
            // "WeaponCard"; with no slash LastIndexOf gives -1 and the whole path is used.
            GameObject go = Inactive(path.Substring(path.LastIndexOf('/') + 1));
            go.AddComponent<RectTransform>();
            go.AddComponent<Image>();
            T part = go.AddComponent<T>();
            // extra runs before Auto, so the fields it sets are already non-null and Auto leaves
            // them alone.
            if (extra != null) extra(part);
            return Prefab(Auto(part), path);
        }

        /// <summary>The card, card-detail and skin-card prefabs that the wagons load from Resources.</summary>
        public static void RegisterCardPrefabs()
        {
            NewPrefab<Card>("UI/WeaponCard", c => c.gameObject.AddComponent<Button>());
            NewPrefab<CardDetailed>("UI/WeaponCardDetailed", d =>
            {
                // The selector comes from Part, so it is already auto-filled; the four digit
                // objects set next replace whatever Auto left in _digits.
                WeaponCheckerObject sel = (WeaponCheckerObject)Part(typeof(WeaponCheckerObject), "Selector", d.transform);
                GameObject[] digits = new GameObject[4];
                for (int i = 0; i < 4; i++)
                {
                    digits[i] = Child("Digit" + i, sel.transform);
                    digits[i].AddComponent<Image>();
                    digits[i].AddComponent<Button>();
                }
                Set(sel, "_digits", digits);
                Set(d, "_selector", sel);
            });
            NewPrefab<CardDetailed>("UI/ArmorCardDetailed", d => Set(d, "_selector", Part(typeof(ArmorCheckerObject), "Selector", d.transform)));
            NewPrefab<SkinCard>("UI/SkinCard", c => c.gameObject.AddComponent<Button>());
            NewPrefab<CardSkinDetailed>("UI/SkinCardDetailed", d => Set(d, "_selector", Part(typeof(ArmorCheckerObject), "Selector", d.transform)));
        }

        /// <summary>The cards submenu: swipe system over the my-deck, weapon, armour and skins wagons, 20 units apart.</summary>
        public static CardsSelectorSubMenu Cards(Transform parent)
        {
            RegisterCardPrefabs();
            CardsSelectorSubMenu cards = Add<CardsSelectorSubMenu>("Cards", parent);
            // The four wagons are children of the sliding train panel, so they move with it.
            GameObject train = Anim(cards, "_trainPanels", cards.transform, new Vector3(0, 10, 0), Vector3.zero);
            UISwipeSystem swipe = Add<UISwipeSystem>("Swipe", cards.transform);
            swipe.gameObject.AddComponent<BoxCollider2D>();
            Set(swipe, "_cameraView", Add<Camera>("WagonCamera", cards.transform));

            GameObject selector = Inactive("Selector");
            Prefab(selector.transform);
            // The tags are built at scene root and auto-filled, then moved under the skins wagon.
            WTag wTag = Auto(Add<WTag>("WTag", null));
            Set(wTag, "_selectorPref", selector);
            STag sTag = Auto(Add<STag>("STag", null));
            WagonPanel[] wagons =
            {
                Auto(Add<Wagon_MyDeck>("MyDeck", train.transform)),
                Auto(Add<Wagon_WeaponDeck>("WeaponDeck", train.transform)),
                Auto(Add<Wagon_ArmorDeck>("ArmorDeck", train.transform)),
                Add<Wagon_SkinsDeck>("SkinsDeck", train.transform),
            };
            wTag.transform.SetParent(wagons[3].transform);
            sTag.transform.SetParent(wagons[3].transform);
            Set(wagons[3], "_wTag", wTag);
            Set(wagons[3], "_sTag", sTag);
            Auto(wagons[3]);
            var panels = new List<UISwipeSystem.PanelStruct>();
            for (int i = 0; i < wagons.Length; i++)
            {
                // Wagon i sits at x = 20·i (0, 20, 40, 60), and its PanelStruct XPos holds the
                // same number.
                wagons[i].transform.localPosition = new Vector3(20 * i, 0, 0);
                panels.Add(new UISwipeSystem.PanelStruct { Wagon = wagons[i], XPos = 20 * i });
            }
            Set(swipe, "_panels", panels);
            Set(cards, "_swipeSys", swipe);
            return cards;
        }

        public static MenuBtn Button(Transform parent, MenuBtnType type, bool selected)
        {
            MenuBtn b = Add<MenuBtn>("Btn" + type, parent);
            // As with FightButton, the collider lets OnMouseDown reach the button.
            b.gameObject.AddComponent<BoxCollider2D>();
            Set(b, "_type", type);
            Set(b, "_isSelectedInitial", selected);
            Set(b, "_idlePos", Vector2.zero);
            Set(b, "_pressedPos", new Vector2(0, 1));
            return b;
        }

        /// <summary>Builds a submenu under a menu whose one button is selected, starts it and lets it open.</summary>
        public static T OpenAlone<T>(Func<Transform, T> build, int frames = 60) where T : ASubmenu
        {
            // The whole menu is built under an inactive root, so nothing starts before the manager
            // is set up.
            GameObject root = Inactive("Menu");
            T submenu = build(root.transform);
            Manager(root, Button(root.transform, (MenuBtnType)0, true), submenu);
            root.SetActive(true);
            // Each frame advances 1/60 s, so the default 60 frames is one second of simulated time
            // and 30 is half a second.
            for (int i = 0; i < frames; i++)
                EngineLoop.Frame(1f / 60f);
            return submenu;
        }

        /// <summary>An inactive menu root with a MenuManager over the given button and submenu pairs.</summary>
        public static MenuManager Manager(GameObject root, params object[] btnAndSubmenu)
        {
            MenuManager m = root.AddComponent<MenuManager>();
            Set(m, "_cameraSubmenus", Add<Camera>("Camera", root.transform));
            // Arguments come in button, submenu order: (arsenalBtn, arsenal, ratingBtn, rating)
            // gives two pairs, Arsenal first and Rating second. An odd last argument is dropped by
            // the integer division.
            object[][] pairs = new object[btnAndSubmenu.Length / 2][];
            for (int i = 0; i < pairs.Length; i++)
                pairs[i] = new[] { "Btn", btnAndSubmenu[2 * i], "SubMenu", btnAndSubmenu[2 * i + 1] };
            Structs(m, "_subMenues", pairs);
            return m;
        }
    }
}
