/*
 * Creates networked warriors and projectiles, builds weapon armatures and hands out
 * ScriptableObject databases and sprites. Warriors and ammo are spawned with
 * PhotonNetwork.Instantiate from fixed Resources paths chosen by enum, and the caller receives the
 * matching component. Each database is loaded from Resources on first request and cached in a
 * field. The sprite lookups use these same cached fields, directly or through GetDatabase.
 * Unhandled enum values are logged and give null.
 */
#region

using System;
using DragonBones;
using eSavca.StateMachine;
using eSavca.Reference;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using eSavca.Utils.ResourceHelper;
using Database;
using GameplayCore.BaseModels.Ammunition;
using GameplayCore.BaseModels.GameObj;
using GameplayCore.BaseModels.Weapon;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.Managers;
using GameplayCore.SpecificModels.Ammo;
using Photon;
using UnityEngine;
using UnityEngine.Events;

using Object = UnityEngine.Object;

#endregion

namespace Factory
{
    public class ObjectsFactory : SingletonObject<ObjectsFactory>, IFactory
    {
        /// <summary>
        /// Lazy caches, one per database type. A field stays null until its asset is first
        /// requested, and it is shared between GetDatabase and the sprite lookups.
        /// </summary>
        private SpriteDatabase _avaDatabase;
        private SpriteDatabase _bordersDatabase;
        private GunsDatabase _gunsDatabase;
        private CardWeaponDatabase _cardWeaponDatabase;
        private CardArmorDatabase _cardArmorDatabase;
        private WeaponSkinsDatabase _gunSkinDatabase;
        private ChestBoxDatabase _chestBoxDatabase;
        private RarityPropsDatabase _rarPropsDatabase;
        private RaritySkinsPropsDatabase _rarSkinPropsDatabase;
        private GameMapDatabase _mapPropsDatabase;
        private SoundsDatabase _soundDatabase;
        private XpProgressDatabase _xpDatabase;

        #region IFactory implementation

        #region Creation by type name

        public ADynamicObject CreateObject(WarriorType type)
        {
            // Any exception from the network spawn is swallowed and turned into a null result, so
            // callers must handle null.
            try
            {
                switch (type)
                {
                    case WarriorType.Bull:
                        // Spawns at the origin for every client in the room. GetComponent gives
                        // null if the prefab lacks an ABasePlayer component.
                        return GetPunFromResources("Warriors/Bull", Vector2.zero).GetComponent<ABasePlayer>();
                    default:
                        // Unsupported warrior types are logged rather than thrown and then fall
                        // through to the final return null.
                        Debug.LogException(new Exception("Please, implement " + type + " warrior in factory"));
                        break;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }

        public ADynamicObject CreateObject(AmmoType type, Vector2 pos)
        {
            try
            {
                switch (type)
                {
                    case AmmoType.Rocket:
                        // The Rocket prefab is returned through its Racket component; every other
                        // case uses a component matching its own name.
                        return GetPunFromResources("Ammo/Rocket", pos).GetComponent<Racket>();
                    case AmmoType.BulletAWP:
                        return GetPunFromResources("Ammo/BulletAWP", pos).GetComponent<BulletAWP>();
                    case AmmoType.Bullet:
                        return GetPunFromResources("Ammo/Bullet", pos).GetComponent<Bullet>();
                    case AmmoType.Buckshot:
                        return GetPunFromResources("Ammo/Buckshot", pos).GetComponent<Buckshot>();
                    case AmmoType.JumpRocket:
                        return GetPunFromResources("Ammo/JumpRocket", pos).GetComponent<RocketJump>();
                    default:
                        Debug.LogException(new Exception("Please, implement " + type + " missile in factory"));
                        break;
                }
            }
            catch (Exception)
            {

            }
            return null;
        }

        public IWeapon CreateObject(WeaponType type)
        {
            return null;
        }

        public Armature CreateArmatureWeapon(WeaponSkinsType type)
        {
            // Looks up the armature name for the skin in Settings.WeaponArmatureDic and builds it
            // with the DragonBones UnityFactory.
            return UnityFactory.factory.BuildArmature(Settings.WeaponArmatureDic[type]);
        }

        public ScriptableObject GetDatabase(DatabaseType type)
        {
            // Every case follows one pattern: load on the first call, then reuse the field. If the
            // asset is missing or of another type, the as cast stores null, so the load is tried
            // again on the next call.
            switch (type)
            {
                case DatabaseType.Avatars:
                    if(_avaDatabase == null)
                    {
                        _avaDatabase = Resources.Load("Databases/AvatarsDatabase") as SpriteDatabase;
                    }
                    return _avaDatabase;
                case DatabaseType.BorderAvatar:
                    if(_bordersDatabase == null)
                    {
                        _bordersDatabase = Resources.Load("Databases/AvaBorderDatabase") as SpriteDatabase;
                    }
                    return _bordersDatabase;
                case DatabaseType.Guns:
                    if(_gunsDatabase == null)
                    {
                        _gunsDatabase = Resources.Load("Databases/GunsDatabase") as GunsDatabase;
                    }
                    return _gunsDatabase;
                case DatabaseType.CardWeapon:
                    if(_cardWeaponDatabase == null)
                    {
                        _cardWeaponDatabase = Resources.Load("Databases/CardWeaponDatabase") as CardWeaponDatabase;
                    }
                    return _cardWeaponDatabase;
                case DatabaseType.GunSkins:
                    if(_gunSkinDatabase == null)
                    {
                        _gunSkinDatabase = Resources.Load("Databases/GunsSkinsDatabase") as WeaponSkinsDatabase;
                    }
                    return _gunSkinDatabase;
                case DatabaseType.ChestBox:
                    if(_chestBoxDatabase == null)
                    {
                        _chestBoxDatabase = Resources.Load("Databases/ChestBoxDatabase") as ChestBoxDatabase;
                    }
                    return _chestBoxDatabase;
                case DatabaseType.RarityProps:
                    if(_rarPropsDatabase == null)
                    {
                        _rarPropsDatabase = Resources.Load("Databases/RarityPropsDatabase") as RarityPropsDatabase;
                    }
                    return _rarPropsDatabase;
                case DatabaseType.RaritySkinProps:
                    if(_rarSkinPropsDatabase == null)
                    {
                        _rarSkinPropsDatabase = Resources.Load(
                            "Databases/RaritySkinsPropsDatabase") as RaritySkinsPropsDatabase;
                    }
                    return _rarSkinPropsDatabase;
                case DatabaseType.CardArmor:
                    if(_cardArmorDatabase == null)
                    {
                        _cardArmorDatabase = Resources.Load("Databases/CardArmorDatabase") as CardArmorDatabase;
                    }
                    return _cardArmorDatabase;
                case DatabaseType.MapProps:
                    if(_mapPropsDatabase == null)
                    {
                        _mapPropsDatabase = Resources.Load("Databases/GameMapDatabase") as GameMapDatabase;
                    }
                    return _mapPropsDatabase;
                case DatabaseType.Sounds:
                    if(_soundDatabase == null)
                    {
                        _soundDatabase = Resources.Load("Databases/SoundsDatabase") as SoundsDatabase;
                    }
                    return _soundDatabase;
                case DatabaseType.XpProgress:
                    if(_xpDatabase == null)
                    {
                        _xpDatabase = Resources.Load("Databases/XpProgressDatabase") as XpProgressDatabase;
                    }
                    return _xpDatabase;
                default:
                    // An unknown database type is logged and gives null.
                    Debug.LogException(new Exception("Please, implement " + type + " database in factory"));
                    break;
            }
            return null;
        }

        /// <summary>
        /// Scans the avatar list. Every item with a matching ID overwrites the result, so with
        /// duplicate IDs the last one visited wins, and with no match the result is null.
        /// </summary>
        public Sprite SPRITE_GetAvatar(int id)
        {
            Sprite findedSprite = null;
            // Uses the same path and field as GetDatabase(DatabaseType.Avatars), so both paths
            // share one cached copy.
            if(_avaDatabase == null)
            {
                _avaDatabase = Resources.Load("Databases/AvatarsDatabase") as SpriteDatabase;
            }
            _avaDatabase.Data.Each((item, count) =>
            {
                if(item.ID == id)
                {
                    findedSprite = item.Sprite;
                }
            });
            return findedSprite;
        }

        /// <summary>
        /// Works the same way as SPRITE_GetAvatar, but on the border database and its cached field.
        /// </summary>
        public Sprite SPRITE_GetAvaBorder(int id)
        {
            Sprite findedSprite = null;
            if(_bordersDatabase == null)
            {
                _bordersDatabase = Resources.Load("Databases/AvaBorderDatabase") as SpriteDatabase;
            }
            _bordersDatabase.Data.Each((item, count) =>
            {
                if(item.ID == id)
                {
                    findedSprite = item.Sprite;
                }
            });
            return findedSprite;
        }

        public Sprite SPRITE_GetGun(WeaponSkinsType skinType)
        {
            Sprite findedSprite = null;
            // Goes through GetDatabase so the skins database is loaded at most once. The asset
            // must exist, because .Data is read with no null check.
            WeaponSkinsDatabase gunSkinsDatabase = (WeaponSkinsDatabase) GetDatabase(DatabaseType.GunSkins);

            // Searches every weapon's skin collection. A later match overwrites an earlier one,
            // and the result is null if no skin matches.
            gunSkinsDatabase.Data.Each((item, count) =>
            {
                item.SkinsCollection.Each((skin, skinCount) =>
                {
                    if(skin.SkinType == skinType)
                    {
                        findedSprite = skin.Sprite;
                    }
                });
            });

            return findedSprite;
        }

        /// <summary>
        /// Gives a local, non-networked clone, unlike the warrior and ammo creators.
        /// </summary>
        public GameObject GetGameObjectFromResources(string path)
        {
            return GetGoFromResources(path);
        }

        #endregion

        #region privates

        private GameObject GetPunFromResources(string path, Vector2 position)
        {
            // Photon resolves the path from a Resources folder and creates the object for the
            // whole room, with identity rotation and group 0.
            GameObject go = PhotonNetwork.Instantiate(path, position, Quaternion.identity, 0);
            return go;
        }

        private GameObject GetGoFromResources(string path)
        {
            #region Resourcing

            // ResourceFactory loads the prefab asset, and MilledResource, the loaded object, is
            // then cloned into the scene.
            var goP = ResourceFactory.Instance.LoadResource<GameObject>(path,
                ResourceType.HardDrive);

            #endregion

            var go = Object.Instantiate(goP.MilledResource);
            return go;
        }

        private Sprite GetSpriteFromResources(string path)
        {
            #region Resourcing

            var goP = ResourceFactory.Instance.LoadResource<Sprite>(path,
                ResourceType.Sprite);

            #endregion

            var go = Object.Instantiate(goP.MilledResource);
            return go;
        }

        #endregion

        #endregion
    }
}
