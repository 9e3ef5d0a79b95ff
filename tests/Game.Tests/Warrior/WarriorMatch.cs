using System;
using System.Linq;
using Assets.Scripts.TESTS.PhotonTest;
using Bots;
using CnControls;
using Game.Tests.Match;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.BaseModels.Warrior.BasicBehaviour;
using GameplayCore.BaseModels.Weapon;
using GameplayCore.Managers;
using GameplayCore.UI;
using GameplayCore.UI.AttackController;
using GameplayCore.UI.AttackController.ReloadBtnComponent;
using GameplayCore.UI.JetPackActivator;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Game.Tests.SceneParts;

namespace Game.Tests.Warrior
{
    /// <summary>
    /// A warrior in a joined single-player match: "GameScene" as the match tests build it, plus the HUD
    /// parts a warrior is driven through (the sticks, the attack view with its buttons, the jetpack
    /// button, the fire indicator), wired as the scene file wires them.
    /// </summary>
    public abstract class WarriorMatch : GameTest
    {
        protected static LevelManager Level => LevelManager.Instance;
        protected static ABasePlayer Me => LevelManager.Instance.Game.MyWarrion;
        protected static SimpleJoystick MoveStick => (SimpleJoystick)Get(UIControls.Instance, "_leftJoystick");
        protected static SimpleJoystick AimStick => (SimpleJoystick)Get(UIControls.Instance, "_rightJoystick");
        protected static UIAttackControllerView AttackView => LevelManager.Instance.AttackCtrlView;

        /// <summary>Joins the match as the menu does and runs frames until the round is on and my warrior stands (and the bots, if asked).</summary>
        protected static void Join(SelectedGameType mode = SelectedGameType.SingleMode_DeathMatch, int bots = 1, bool waitBots = false)
        {
            WarriorPrefabs.Register();
            Settings.CurrentGameMode = mode;
            Settings.CurrentMap = MatchScene.Maps[0];
            Settings.RoundSeconds = 120;
            Settings.TotalBots = bots;
            EngineLoop.RegisterScene("GameScene", () => MatchScene.Build(Hud));
            StartGame();
            // The menu's warrior panel names the player before a match.
            PhotonNetwork.player.NickName = FirebaseRDB.Instance.UserNickName;
            new GameObject("WarCall").AddComponent<FirstScene>().ON_WAR_CALL();
            if (!RunUntil(() => SceneManager.GetActiveScene().name == "GameScene" && LevelManager.Instance != null
                    && Level.Game.CurrentStateType == GameModeStates.GameOn && Me != null && (!waitBots || Bot(bots - 1) != null), 1500))
                throw new InvalidOperationException("No warrior in the match.");
            // It lands (Fly -> Idle) armed.
            if (!RunUntil(() => Me.CurrentState_AUX is Idle && Me.GetComponentInChildren<AGun>() != null, 60))
                throw new InvalidOperationException("My warrior did not land armed.");
        }

        /// <summary>The warrior of the n-th bot of the roster, once spawned.</summary>
        protected static ABasePlayer Bot(int n)
        {
            return Level.Game.BotPlayers.Select(p => (ABasePlayer)((object[])p.Parameters)[1])
                .Where(b => b != null).Skip(n).FirstOrDefault();
        }

        /// <summary>Touches a stick, drags it to (x, y), and holds it for the given frames.</summary>
        protected static void Hold(SimpleJoystick stick, float x, float y, int frames)
        {
            stick.OnPointerDown(null);
            stick.SetAxes(x, y);
            Frames(frames);
        }

        static void Hud(LevelManager level)
        {
            SimpleJoystick aim = AimStick;
            aim.JoystickType = JoystickControllerType.AIM;
            aim.HorizontalAxisName = "Horizontal_RightJoystick";
            aim.VerticalAxisName = "Vertical_RightJoystick";

            Transform hud = UIControls.Instance.transform.parent;
            GameObject indicator = Inactive("Indicator", hud);
            Set(indicator.AddComponent<Utils.IndicatorImage>(), "_image", indicator.AddComponent<Image>());
            indicator.SetActive(true);

            GameObject jet = Inactive("JetPackBtn", hud);
            jet.AddComponent<Button>();
            jet.AddComponent<Image>();
            jet.AddComponent<UIJetPackBtn>();
            jet.SetActive(true);

            GameObject view = Inactive("AttackView", hud);
            UIAttackControllerView attack = view.AddComponent<UIAttackControllerView>();
            GameObject melee = Inactive("Melee", view.transform);
            Set(attack, "_meleeAttackBtn", melee.AddComponent<Button>());
            melee.AddComponent<UIBtn>();
            GameObject special = Inactive("Special", view.transform);
            special.AddComponent<Button>();
            UIBtnCooldown cooldown = special.AddComponent<UIBtnCooldown>();
            Set(cooldown, "_coverDeactivateImg", Add<Image>("Cover", special.transform));
            Set(cooldown, "_cooldownTimer", Add<Text>("Timer", special.transform));
            Set(attack, "_specialAttackBtn", cooldown);
            GameObject reload = Inactive("Reload", view.transform);
            UIReloadBtn reloadBtn = reload.AddComponent<UIReloadBtn>();
            Set(reloadBtn, "_btn", reload.AddComponent<Button>());
            Set(reloadBtn, "_arrowReload", Add<Image>("Arrow", reload.transform));
            Set(attack, "_reloadBtn", reloadBtn);
            Set(attack, "_reloadCountdown", Add<Image>("Countdown", view.transform));
            Set(attack, "_attackJoystick", aim);
            GameObject bullets = Inactive("Bullets", view.transform);
            UIBulletsCountView count = bullets.AddComponent<UIBulletsCountView>();
            Set(count, "_magazineAmmu", Add<Text>("Magazine", bullets.transform));
            Set(count, "_totalAmmu", Add<Text>("Total", bullets.transform));
            foreach (Transform t in view.transform) t.gameObject.SetActive(true);
            view.SetActive(true);

            // The level's attack view is this one; LevelManager.Awake initialises it.
            Set(level, "_attackCtrlView", attack);
        }
    }
}
