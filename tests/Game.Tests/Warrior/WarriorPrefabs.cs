/*
 * Builds in code the objects that EngineLoop returns for the resource paths the game loads: the
 * Bull warrior, its ammo, explosions, debris, map markers, shoot effects, the aim hint, the zoom
 * lasers and the damage number. It also loads one armature per weapon name into the DragonBones
 * factory. Register runs its body only once per process, so repeated Join calls find the same
 * registrations. Each prefab root comes from Inactive, and its private fields are wired with
 * SceneParts.Set in the same way the components would hold them on a saved prefab.
 */
using System;
using System.IO;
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
using static Game.Tests.SceneParts;

namespace Game.Tests.Warrior
{
    /// <summary>
    /// The prefabs that the factory and the modes load by path, built in code as the project's prefab
    /// files would hold them, and the weapon armature data (one barrel: slot AimInit1 at the grip, AimEnd1
    /// one unit ahead at the muzzle).
    /// </summary>
    public static class WarriorPrefabs
    {
        /// <summary>
        /// Set on the first Register and never cleared, because the registrations and the armature
        /// data outlive each test.
        /// </summary>
        static bool _done;

        public static void Register()
        {
            if (_done) return;
            _done = true;
            // The armature data goes into the DragonBones factory before any prefab is registered.
            LoadWeaponArmatures();

            EngineLoop.RegisterPrefab("Warriors/Bull", Bull());
            EngineLoop.RegisterPrefab("Ammo/Bullet", Ammo<Bullet>("Bullet", false));
            EngineLoop.RegisterPrefab("Ammo/BulletAWP", Ammo<BulletAWP>("BulletAWP", false));
            EngineLoop.RegisterPrefab("Ammo/Buckshot", Ammo<Buckshot>("Buckshot", false));
            // The Racket class serves the "Rocket" path. It and the jump rocket are the only ammo
            // given a particle trail.
            EngineLoop.RegisterPrefab("Ammo/Rocket", Ammo<Racket>("Rocket", true));
            EngineLoop.RegisterPrefab("Ammo/JumpRocket", Ammo<RocketJump>("JumpRocket", true));

            // Every explosion path first gets a bare inactive object.
            foreach (string path in Settings.ExplosionsPaths.Values) EngineLoop.RegisterPrefab(path, Inactive(path));
            // The rocket's blast carries the area effector that its wave damage needs.
            GameObject blast = Inactive("ExplosionType1");
            blast.AddComponent<Effector2D>();
            // The ExplodeType1 path is registered again after the loop, so that this blast, with
            // its effector, is its last registration.
            EngineLoop.RegisterPrefab(Settings.ExplosionsPaths[ExplosionType.ExplodeType1], blast);
            EngineLoop.RegisterPrefab("Explosions/Debris", Inactive("Debris"));
            EngineLoop.RegisterPrefab("Others/PlayerViewMapComponents/Ally", Inactive("Ally"));
            EngineLoop.RegisterPrefab("Others/PlayerViewMapComponents/Enemy", Inactive("Enemy"));

            GameObject none = Inactive("EmptyObject");
            none.AddComponent<EmptyFireEffect>();
            // Weapons without a fire effect still get an object, carrying EmptyFireEffect.
            EngineLoop.RegisterPrefab(Settings.WeaponFireEffectPaths[FireEffectType.None], none);
            GameObject ak = Inactive("AKShootEffect");
            // The AK flash sprite is a child renderer wired into the effect's private field.
            Set(ak.AddComponent<AKShootEffect>(), "_effectSprite", Add<SpriteRenderer>("Flash", ak.transform));
            EngineLoop.RegisterPrefab(Settings.WeaponFireEffectPaths[FireEffectType.AKBulletEffect], ak);

            GameObject hint = Inactive("HintAim");
            // The hint list holds a single child sprite.
            Set(hint.AddComponent<HintAimObject>(), "_hints", new[] { Add<SpriteRenderer>("Hint", hint.transform) });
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
            // The damage number writes into a child Text. WarriorTests read it back as "-"
            // followed by the damage.
            Set(dmg.AddComponent<UIDamageObject>(), "_tField", Add<Text>("Text", dmg.transform));
            EngineLoop.RegisterPrefab("UI/Damage", dmg);
        }

        /// <summary>The weapon armatures of Settings.WeaponArmatureDic, each with one barrel (AimInit1 -> AimEnd1).</summary>
        static void LoadWeaponArmatures()
        {
            // One armature is written per value of WeaponArmatureDic. Each has a grip bone, a
            // muzzle bone under it offset by 100 along x, and the slots AimInit1 on the grip and
            // AimEnd1 on the muzzle. The names are joined with commas into one armature array, so
            // an empty dictionary yields an empty array.
            string armatures = string.Join(",", Array.ConvertAll(new System.Collections.Generic.List<string>(Settings.WeaponArmatureDic.Values).ToArray(),
                n => "{\"name\":\"" + n + "\",\"bone\":[{\"name\":\"grip\"},{\"name\":\"muzzle\",\"parent\":\"grip\",\"transform\":{\"x\":100}}]," +
                     "\"slot\":[{\"name\":\"AimInit1\",\"parent\":\"grip\"},{\"name\":\"AimEnd1\",\"parent\":\"muzzle\"}]}"));
            // The loader is given a file path, so the JSON goes to a temp file whose name carries
            // a fresh GUID, which keeps concurrent runs from sharing a file.
            string file = Path.Combine(Path.GetTempPath(), "game-tests-weapons-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(file, "{\"armature\":[" + armatures + "]}");
            UnityFactory.factory.LoadDragonBonesData(file);
            // The file is deleted once the load call has returned.
            File.Delete(file);
        }

        static GameObject Bull()
        {
            GameObject root = Inactive("Bull");
            // Players lie on the "PLAYER" layer, which explosions look for; the pivot is at the feet, the body above it.
            root.layer = System.Numerics.BitOperations.Log2((uint)LayerMask.GetMask("PLAYER"));
            root.AddComponent<PhotonView>();
            root.AddComponent<Rigidbody2D>();
            root.AddComponent<BoxCollider2D>().offset = new Vector2(0, 0.5f);
            // Bull's special attack takes the first child with a collider as its own collider.
            Add<BoxCollider2D>("SpecialCollider", root.transform);
            Bull bull = root.AddComponent<Bull>();

            // The body holds the armature and the weapon container, and it is the transform Bull
            // turns. The aim test reads the turn as a negative x scale on "Body".
            Transform body = Child("Body", root.transform).transform;
            UnityArmatureComponent armature = Add<UnityArmatureComponent>("Bull", body);
            Transform weapons = Child("WeaponContainer", body).transform;

            GroundChecker ground = Add<GroundChecker>("GroundChecker", root.transform);
            GameObject center = Child("Center", root.transform);
            // The center sits half a unit up, at the middle of the body collider offset above.
            center.transform.localPosition = new Vector3(0, 0.5f, 0);

            SpecialAttackHead head = Add<SpecialAttackHead>("SpecialAttackHead", root.transform);
            // The head trigger points back at its Bull.
            Set(head, "_parentTypedObj", bull);
            ParticleSystem specialEffect = Add<ParticleSystem>("SpecialEffect", root.transform);

            DataPlayerViewer viewer = Add<DataPlayerViewer>("PlayerView", root.transform);
            Set(viewer, "_nickNameText", Add<Text>("Nick", viewer.transform));
            Set(viewer, "_armor", Add<Image>("Armor", viewer.transform));
            Set(viewer, "_healt", Add<Image>("Health", viewer.transform));
            Set(viewer, "_healtWhite", Add<Image>("HealthWhite", viewer.transform));
            Set(viewer, "_healthText", Add<Text>("HealthText", viewer.transform));
            Set(viewer, "_playerLvlText", Add<Text>("Level", viewer.transform));
            Set(viewer, "_bgLvl", Add<Image>("LevelBg", viewer.transform));
            Structs(viewer, "_healthColors");

            SimpleJetPack jetPack = Add<SimpleJetPack>("JetPack", root.transform);
            Set(jetPack, "_fireBreath", Add<ParticleSystem>("FireBreath", jetPack.transform));
            Set(jetPack, "_superTemperature", Add<ParticleSystem>("Overheat", jetPack.transform));
            Set(jetPack, "_spriteJetPack", Add<SpriteRenderer>("Sprite", jetPack.transform));
            Image fuel = Add<Image>("Fuel", jetPack.transform);
            Set(jetPack, "_UI_canvasGameObj", fuel.gameObject);
            Set(jetPack, "_UI_fuelGasImage", fuel);
            // A tank above the fill mark at which an emptied jetpack wakes (Settings.PLAYER_JetPack_DisableUntilFuelFill).
            Set(jetPack, "_maxFuelVolume", 30f);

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
            // The team visual lists are empty arrays rather than unset fields.
            Set(bull, "_listMeshes_team1", new MeshRenderer[0]);
            Set(bull, "_listGO_team2", new GameObject[0]);
            // The viewer is assigned through the public property rather than through Set.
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
            // Only the "Rocket" name explodes. The jump rocket, though it also flies with
            // particles, gets ExplosionType.None.
            Set(ammo, "_explodingType", name == "Rocket" ? ExplosionType.ExplodeType1 : ExplosionType.None);
            if (name == "Rocket")
            {
                // Its wave: half the rocket's force at the blast point, none four units away.
                Set(ammo, "_waveHitForce", 50f);
                Set(ammo, "_waveRadius", 4f);
            }
            // Particle ammo gets a ParticleSystem trail. Bullet and BulletAWP, matched by exact
            // type, get a plain child object. Buckshot gets no trail.
            if (particles) Set(ammo, "_effectFly", Add<ParticleSystem>("Trail", root.transform));
            else if (typeof(T) == typeof(Bullet) || typeof(T) == typeof(BulletAWP)) Set(ammo, "_effectFly", Child("Trail", root.transform));
            return root;
        }
    }
}
