using System;
using System.Collections.Generic;
using System.Reflection;
using Assets.Scripts.TESTS.PhotonTest;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.Managers;
using GameplayCore.Managers.PathController;
using GameplayCore.SpecificModels.Other;
using GameplayCore.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Game.Tests.SceneParts;

namespace Game.Tests.Match
{
    /// <summary>A test that plays a match: joins it as the menu does.</summary>
    public abstract class MatchTest : GameTest
    {
        /// <summary>
        /// Starts the game, then joins the offline room for the mode as the menu does (FirstScene creates
        /// it, PreEnterGame loads "GameScene") and runs frames until the level stands.
        /// </summary>
        protected static LevelManager Join(SelectedGameType mode, int roundSeconds = 3, int bots = 2)
        {
            Settings.CurrentGameMode = mode;
            Settings.CurrentMap = MapGame.RocketJumpMap;
            Settings.RoundSeconds = roundSeconds;
            Settings.TotalBots = bots;
            EngineLoop.RegisterScene("GameScene", () => MatchScene.Build());
            EngineLoop.RegisterScene("EndScene", () => { });
            Warrior.WarriorPrefabs.Register();
            StartGame();
            // The main menu's warrior panel names the player.
            PhotonNetwork.player.NickName = FirebaseRDB.Instance.UserNickName;
            new GameObject("WarCall").AddComponent<FirstScene>().ON_WAR_CALL();
            if (!RunUntil(() => SceneManager.GetActiveScene().name == "GameScene" && UnityEngine.Object.FindObjectOfType<LevelManager>() != null))
                throw new InvalidOperationException("The match scene was not loaded.");
            return LevelManager.Instance;
        }

        protected static void RunUntilState(LevelManager lm, GameModeStates state)
        {
            if (!RunUntil(() => lm.Game.CurrentStateType == state, 3000))
                throw new InvalidOperationException("The mode did not reach " + state + "; it is in " + lm.Game.CurrentStateType + ".");
        }

        protected static void RunToEndScene()
        {
            if (!RunUntil(() => SceneManager.GetActiveScene().name == "EndScene", 3000))
                throw new InvalidOperationException("The match did not load EndScene.");
        }

        /// <summary>A deadly hit by the given player or bot, through the warrior's damage path.</summary>
        protected static void Hit(ABasePlayer target, int byId)
        {
            target.PunRPCCall_BasePlayer_OnHit(byId, 10000f, WeaponSkinsType.AK47_default, WeaponRariryType.Simply, 0);
        }

        protected static string ModeInfo()
        {
            return Shown(TimingInfo.Instance, "_gameModeInfo");
        }
    }

    /// <summary>
    /// Builds in code what "GameScene" holds for a match (LevelManager with its PhotonView, maps, spawn
    /// points and path nodes, the HUD objects the modes reach, the camera).
    /// </summary>
    internal static class MatchScene
    {
        public static readonly MapGame[] Maps = { MapGame.Aztec, MapGame.RocketJumpMap };

        /// <summary>What "GameScene" holds; beforeLevelWakes places more of the scene's parts on the level before it wakes.</summary>
        public static void Build(Action<LevelManager> beforeLevelWakes = null)
        {
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<Utils.SomeHeplers.FollowTarget>();

            GameObject hud = new GameObject("Canvas");
            Make<TimingInfo>("TimingInfo", hud.transform);
            GameObject kill = RectChild("KillingInfo", hud.transform);
            kill.AddComponent<Text>();
            kill.AddComponent<KillingInfo>();
            Make<GameplayCore.UI.StatisticPanel.UIStatsPanel>("Stats", hud.transform);
            Make<GameplayCore.UI.StatisticPanel.UIComboPanel>("Combo", hud.transform);
            Make<UIControls>("Controls", hud.transform);
            Make<GameplayCore.UI.WarriorKillerData.UIKillerPanel>("KillerPanel", hud.transform);
            Make<GameplayCore.UI.WeaponSelection.UIWeaponSelector>("WeaponSelector", hud.transform);
            Make<GameplayCore.UI.GameModePanels.TB.UIRoundEndData>("RoundEnd", hud.transform);
            Make<GameplayCore.UI.DamageView.UIDamageManager>("Damage", hud.transform);
            Make<SoundManager>("Sounds", null);
            Make<MySceneLoader>("SceneLoader", hud.transform);

            // Path nodes: a row of three, linked in a chain.
            GameObject pathsGo = RectChild("Paths", null);
            pathsGo.SetActive(false);
            PathManager paths = pathsGo.AddComponent<PathManager>();
            PathNode[] nodes = new PathNode[3];
            for (int i = 0; i < nodes.Length; i++)
            {
                nodes[i] = RectChild("Node" + i, paths.transform).AddComponent<PathNode>();
                nodes[i].ID = "n" + i;
                nodes[i].transform.position = new Vector3(i * 10, 0, 0);
            }
            paths.Nodes = new[]
            {
                new PathManager.NodeStruct { Node = nodes[0], ConnectedNodes = new[] { nodes[1] } },
                new PathManager.NodeStruct { Node = nodes[1], ConnectedNodes = new[] { nodes[2] } },
                new PathManager.NodeStruct { Node = nodes[2], ConnectedNodes = new PathNode[0] }
            };
            pathsGo.SetActive(true);

            GameObject level = Inactive("LevelManager");
            level.AddComponent<PhotonView>();
            LevelManager lm = level.AddComponent<LevelManager>();
            beforeLevelWakes?.Invoke(lm);
            Fill(lm, hud.transform);
            List<MapObjectData> maps = new List<MapObjectData>();
            foreach (MapGame m in Maps)
            {
                // Each map's floor: a ground strip whose top is y = 1, where the warriors stand (they spawn one
                // unit above the spawn points, and no body falls here).
                GameObject map = RectChild(m.ToString(), null);
                GameObject ground = RectChild("Ground", map.transform);
                ground.transform.position = new Vector3(10, 0.5f, 0);
                ground.AddComponent<BoxCollider2D>().size = new Vector2(60, 1);
                ground.AddComponent<GroundObject>();
                maps.Add(new MapObjectData { MapObject = map, MapType = m });
            }
            Set(lm, "_maps", maps);
            List<SpawnPointData> spawns = new List<SpawnPointData>();
            foreach (PunTeams.Team team in new[] { PunTeams.Team.none, PunTeams.Team.red, PunTeams.Team.blue })
            {
                SpawnPointObject sp = Make<SpawnPointObject>("Spawn" + team, null);
                sp.transform.position = new Vector3((int)team * 10, 0, 0);
                spawns.Add(new SpawnPointData { SpawnPoint = sp, TeamSide = team, IgnoreInModeMode = new SelectedGameType[0] });
            }
            Set(lm, "_spawnPoints", spawns);
            level.SetActive(true);
        }

        /// <summary>A child object with a RectTransform, as the scene's UI objects have.</summary>
        public static GameObject RectChild(string name, Transform parent)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<RectTransform>();
            if (parent != null) go.transform.SetParent(parent);
            return go;
        }

        /// <summary>A component on its own object, its serialized references filled as in the scene.</summary>
        public static T Make<T>(string name, Transform parent) where T : Component
        {
            GameObject go = RectChild(name, parent);
            go.SetActive(false);
            T c = go.AddComponent<T>();
            Fill(c, go.transform);
            go.SetActive(true);
            return c;
        }

        /// <summary>
        /// Fills each empty serialized field that holds a GameObject or a component with a child object
        /// carrying it (components of components in turn, three levels deep), as the scene file wires them.
        /// </summary>
        public static void Fill(Component c, Transform parent, int depth = 0)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(MonoBehaviour).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.GetValue(c) is UnityEngine.Object o && o != null) continue;
                    if (f.FieldType == typeof(GameObject))
                        f.SetValue(c, RectChild(f.Name, c.transform));
                    else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && depth < 3)
                    {
                        GameObject g = RectChild(f.Name, c.transform);
                        g.SetActive(false);
                        Component comp = f.FieldType == typeof(Transform) ? g.transform : g.AddComponent(f.FieldType);
                        f.SetValue(c, comp);
                        if (comp is MonoBehaviour) Fill(comp, g.transform, depth + 1);
                        g.SetActive(true);
                    }
                }
        }
    }
}
