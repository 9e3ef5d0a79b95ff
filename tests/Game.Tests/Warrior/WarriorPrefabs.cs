using System;
using System.IO;
using System.Reflection;
using DragonBones;
using GameplayCore.BaseModels.Ammunition;
using GameplayCore.BaseModels.JetPack;
using GameplayCore.BaseModels.Weapon;
using GameplayCore.Helpers.Checkers;
using GameplayCore.SpecificModels.Ammo;
using GameplayCore.SpecificModels.JetPack;
using GameplayCore.SpecificModels.ProjectileLine;
using GameplayCore.SpecificModels.Warrior;
using GameplayCore.SpecificModels.Warrior.UtilComponents;
using GameplayCore.UI.DamageView;
using UnityEngine;
using UnityEngine.UI;
using Utils.SomeHeplers;
using Weapon.ShootEffects;

namespace Game.Tests.Warrior
{
    /// <summary>
    /// The prefabs that the factory and the modes load by path, built in code as the project's prefab
    /// files would hold them, and the weapon armature data (one barrel: slot AimInit1 at the grip, AimEnd1
    /// one unit ahead at the muzzle).
    /// </summary>
    public static class WarriorPrefabs
    {
        static bool _done;

        public static void Register()
        {
            if (_done) return;
            _done = true;
            LoadWeaponArmatures();

            EngineLoop.RegisterPrefab("Warriors/Bull", Bull());
            EngineLoop.RegisterPrefab("Ammo/Bullet", Ammo<Bullet>("Bullet", false));
            EngineLoop.RegisterPrefab("Ammo/BulletAWP", Ammo<BulletAWP>("BulletAWP", false));
            EngineLoop.RegisterPrefab("Ammo/Buckshot", Ammo<Buckshot>("Buckshot", false));
            EngineLoop.RegisterPrefab("Ammo/Rocket", Ammo<Racket>("Rocket", true));
            EngineLoop.RegisterPrefab("Ammo/JumpRocket", Ammo<RocketJump>("JumpRocket", true));

            foreach (string path in Settings.ExplosionsPaths.Values) EngineLoop.RegisterPrefab(path, Inactive(path));
            EngineLoop.RegisterPrefab("Explosions/Debris", Inactive("Debris"));
            EngineLoop.RegisterPrefab("Others/PlayerViewMapComponents/Ally", Inactive("Ally"));
            EngineLoop.RegisterPrefab("Others/PlayerViewMapComponents/Enemy", Inactive("Enemy"));

            GameObject none = Inactive("EmptyObject");
            none.AddComponent<EmptyFireEffect>();
            EngineLoop.RegisterPrefab(Settings.WeaponFireEffectPaths[FireEffectType.None], none);
            GameObject ak = Inactive("AKShootEffect");
            Set(ak.AddComponent<AKShootEffect>(), "_effectSprite", Child<SpriteRenderer>("Flash", ak.transform));
            EngineLoop.RegisterPrefab(Settings.WeaponFireEffectPaths[FireEffectType.AKBulletEffect], ak);

            GameObject hint = Inactive("HintAim");
            Set(hint.AddComponent<HintAimObject>(), "_hints", new[] { Child<SpriteRenderer>("Hint", hint.transform) });
            EngineLoop.RegisterPrefab("Others/GunUtils/HintAim", hint);

            GameObject awp = Inactive("AwpScope");
            awp.AddComponent<LineRenderer>();
            awp.AddComponent<AwpScopeLaser>();
            EngineLoop.RegisterPrefab("ZoomSystems/AwpScope", awp);
            GameObject para = Inactive("ParaLaser");
            para.AddComponent<LineRenderer>();
            para.AddComponent<ParabolicLaser>();
            EngineLoop.RegisterPrefab("ZoomSystems/ParaLaser", para);

            GameObject dmg = Inactive("Damage");
            Set(dmg.AddComponent<UIDamageObject>(), "_tField", Child<Text>("Text", dmg.transform));
            EngineLoop.RegisterPrefab("UI/Damage", dmg);
        }

        /// <summary>The weapon armatures of Settings.WeaponArmatureDic, each with one barrel (AimInit1 -> AimEnd1).</summary>
        static void LoadWeaponArmatures()
        {
            string armatures = string.Join(",", Array.ConvertAll(new System.Collections.Generic.List<string>(Settings.WeaponArmatureDic.Values).ToArray(),
                n => "{\"name\":\"" + n + "\",\"bone\":[{\"name\":\"grip\"},{\"name\":\"muzzle\",\"parent\":\"grip\",\"transform\":{\"x\":100}}]," +
                     "\"slot\":[{\"name\":\"AimInit1\",\"parent\":\"grip\"},{\"name\":\"AimEnd1\",\"parent\":\"muzzle\"}]}"));
            string file = Path.Combine(Path.GetTempPath(), "game-tests-weapons-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(file, "{\"armature\":[" + armatures + "]}");
            UnityFactory.factory.LoadDragonBonesData(file);
            File.Delete(file);
        }

        static GameObject Bull()
        {
            GameObject root = Inactive("Bull");
            root.AddComponent<PhotonView>();
            root.AddComponent<Rigidbody2D>();
            root.AddComponent<BoxCollider2D>();
            // Bull's special attack takes the first child with a collider as its own collider.
            Child<BoxCollider2D>("SpecialCollider", root.transform);
            Bull bull = root.AddComponent<Bull>();

            Transform body = new GameObject("Body").transform;
            body.SetParent(root.transform, false);
            UnityArmatureComponent armature = Child<UnityArmatureComponent>("Bull", body);
            Transform weapons = new GameObject("WeaponContainer").transform;
            weapons.SetParent(body, false);

            GroundChecker ground = Child<GroundChecker>("GroundChecker", root.transform);
            GameObject center = new GameObject("Center");
            center.transform.SetParent(root.transform, false);

            SpecialAttackHead head = Child<SpecialAttackHead>("SpecialAttackHead", root.transform);
            Set(head, "_parentTypedObj", bull);
            ParticleSystem specialEffect = Child<ParticleSystem>("SpecialEffect", root.transform);

            DataPlayerViewer viewer = Child<DataPlayerViewer>("PlayerView", root.transform);
            Set(viewer, "_nickNameText", Child<Text>("Nick", viewer.transform));
            Set(viewer, "_armor", Child<Image>("Armor", viewer.transform));
            Set(viewer, "_healt", Child<Image>("Health", viewer.transform));
            Set(viewer, "_healtWhite", Child<Image>("HealthWhite", viewer.transform));
            Set(viewer, "_healthText", Child<Text>("HealthText", viewer.transform));
            Set(viewer, "_playerLvlText", Child<Text>("Level", viewer.transform));
            Set(viewer, "_bgLvl", Child<Image>("LevelBg", viewer.transform));
            Set(viewer, "_healthColors", Array.CreateInstance(typeof(DataPlayerViewer).GetField("_healthColors", BindingFlags.Instance | BindingFlags.NonPublic).FieldType.GetElementType(), 0));

            SimpleJetPack jetPack = Child<SimpleJetPack>("JetPack", root.transform);
            Set(jetPack, "_fireBreath", Child<ParticleSystem>("FireBreath", jetPack.transform));
            Set(jetPack, "_superTemperature", Child<ParticleSystem>("Overheat", jetPack.transform));
            Set(jetPack, "_spriteJetPack", Child<SpriteRenderer>("Sprite", jetPack.transform));
            Image fuel = Child<Image>("Fuel", jetPack.transform);
            Set(jetPack, "_UI_canvasGameObj", fuel.gameObject);
            Set(jetPack, "_UI_fuelGasImage", fuel);
            Set(jetPack, "_maxFuelVolume", 3f);

            Set(bull, "_bodyToTurn", body);
            Set(bull, "_bodyWarrior", armature);
            Set(bull, "_jetPack", jetPack);
            Set(bull, "_weaponContainer", weapons);
            Set(bull, "_groundChecker", ground);
            Set(bull, "_speedRun", 5f);
            Set(bull, "_centerObj", center);
            Set(bull, "_specialAttackEffect", specialEffect);
            Set(bull, "_specialAttackHeadTrigger", head.gameObject);
            Set(bull, "_hitForce", 20f);
            Set(bull, "_listMeshes_team1", new MeshRenderer[0]);
            Set(bull, "_listGO_team2", new GameObject[0]);
            bull.ViewPlayerData = viewer;
            return root;
        }

        static GameObject Ammo<T>(string name, bool particles) where T : ABaseAmmo
        {
            GameObject root = Inactive(name);
            root.AddComponent<PhotonView>();
            root.AddComponent<Rigidbody2D>();
            root.AddComponent<BoxCollider2D>();
            T ammo = root.AddComponent<T>();
            Set(ammo, "_explodingType", name == "Rocket" ? ExplosionType.ExplodeType1 : ExplosionType.None);
            if (particles) Set(ammo, "_effectFly", Child<ParticleSystem>("Trail", root.transform));
            else if (typeof(T) == typeof(Bullet) || typeof(T) == typeof(BulletAWP)) Set(ammo, "_effectFly", new GameObject("Trail").With(root.transform));
            return root;
        }

        static GameObject With(this GameObject go, Transform parent)
        {
            go.transform.SetParent(parent, false);
            return go;
        }

        static GameObject Inactive(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        public static T Child<T>(string name, Transform parent) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        /// <summary>Fills a serialized field (private ones of base classes too) as the prefab file would.</summary>
        public static void Set(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        public static object Get(object target, string field)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
