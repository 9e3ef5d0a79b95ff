/*
 * Owns a warrior's weapon and its attack state machine. Init builds Idle as the hub that leads to
 * Shot, MeleeAttack and SpecialAttack, each of which only returns to Idle. InstallWeapon builds a
 * weapon armature, attaches the gun component named in the guns database, collects its paired aim
 * points and initialises it with OnGunShoot as the fire callback. Input calls such as Fire and
 * MeleeAttack reach either the gun or the current state. Each shot then comes back through
 * OnGunShoot as DoShot on the current state.
 */
using GameplayCore.BaseModels.Warrior.AttackSystem.States;
using eSavca.StateMachine;
using System.Collections.Generic;
using UnityEngine;
using eSavca.Utils.Singletons;

namespace GameplayCore.BaseModels.Warrior.AttackSystem
{
    public class AttackController : MonoBehaviour, IStateObject<IAttackBasicState>
    {
        private DragonBones.UnityArmatureComponent _bodyArmature;
        private BaseModels.Weapon.AGun _currentWeapon;
        private bool _photonIsMine, _isBotPlayer;
        /// <summary>
        /// Stays 0 until the level overload of InstallWeapon is called; after that it persists and
        /// is applied to every later install.
        /// </summary>
        private int _botWeaponLevelInjected;

        protected internal DragonBones.UnityArmatureComponent BodyArmature
        {
            get { return _bodyArmature; }
        }

        protected internal BaseModels.Weapon.AGun CurrentWeapon
        {
            get { return _currentWeapon; }
        }

        public WeaponSkinsType CurrentWeaponSkinType
        {
            get
            {
                if (_currentWeapon == null)
                {
                    return WeaponSkinsType.None;
                }
                return _currentWeapon.GetWeaponSkinType;
            }
        }

        protected internal bool PhotonIsMine
        {
            get { return _photonIsMine; }
        }

        protected internal bool IsBotPlayer
        {
            get { return _isBotPlayer; }
        }

        /// <summary>
        /// Must run before the attack methods; until then _currState is null and they do nothing.
        /// </summary>
        public void Init(DragonBones.UnityArmatureComponent bodyArmature, bool isBotPlayer = false)
        {
            _bodyArmature = bodyArmature;
            _isBotPlayer = isBotPlayer;

            Idle idle = new Idle(this);
            Shot shot = new Shot(this);
            MeleeAttack melleAttack = new MeleeAttack(this);
            SpecialAttack specAttack = new SpecialAttack(this);

            idle.AvailableStates = new AAttackBasicState[] { shot, melleAttack, specAttack };
            shot.AvailableStates = new AAttackBasicState[] { idle };
            melleAttack.AvailableStates = new AAttackBasicState[] { idle };
            specAttack.AvailableStates = new AAttackBasicState[] { idle };

            _currState = idle;
            _currState.Enable();
        }
        /// <summary>
        /// Stores the level for the install that follows and for any later one, then forwards to
        /// the overload below.
        /// </summary>
        public void InstallWeapon(Transform weaponContainer, WeaponSkinsType weaponSkinType, WeaponRariryType weaponRarity, int familyID, int photonID, bool photonView_isMine, int level, float critCh, float critDmg, AmmoType forcedAmmo = AmmoType.None)
        {
            _botWeaponLevelInjected = level;
            InstallWeapon(weaponContainer, weaponSkinType, weaponRarity, familyID, photonID, photonView_isMine, critCh, critDmg, forcedAmmo);
        }

        /// <summary>
        /// PhotonIsMine is recorded even when the same skin is already installed and the call
        /// returns early.
        /// </summary>
        public void InstallWeapon(Transform weaponContainer, WeaponSkinsType weaponSkinType, WeaponRariryType weaponRarity, int familyID, int photonID, bool photonView_isMine, float critCh, float critDmg, AmmoType forcedAmmo = AmmoType.None)
        {
            _photonIsMine = photonView_isMine;
            if (_currentWeapon != null && weaponSkinType == _currentWeapon.GetWeaponSkinType)
            {
                return;
            }
            // The armature is created before the database lookup, so it exists even if no entry
            // matches; in that case _currentWeapon is left as it was.
            var currWeaponArmature = SingletonObject<Factory.ObjectsFactory>.Instance.CreateArmatureWeapon(weaponSkinType);
            var wType = Database.Utils.DataUtils.GetWeaponType(weaponSkinType);
            Database.GunsDatabase gunsDatabase = (Database.GunsDatabase)SingletonObject<Factory.ObjectsFactory>.Instance.GetDatabase(DatabaseType.Guns);
            eSavca.Utils.Utilities.Each<Database.GunsDatabase.GunStruct>(gunsDatabase.Data, (Database.GunsDatabase.GunStruct item, int count) =>
            {
                if (item.Type == wType)
                {
                    // The previous gun's GameObject is removed before the new component is
                    // attached; this runs for each database entry whose Type matches.
                    if (_currentWeapon != null) { Destroy(_currentWeapon.gameObject); }
                    // The gun component type is resolved by reflection from the class name stored
                    // in the database entry.
                    _currentWeapon = (BaseModels.Weapon.AGun)(currWeaponArmature.display as GameObject).AddComponent(System.Type.GetType(item.WeaponControlComponentClassName));
                    _currentWeapon.transform.SetParent(weaponContainer);
                    _currentWeapon.transform.localPosition = new Vector3(1.7f, -0.30f, 0.85f);
                    _currentWeapon.transform.localEulerAngles = Vector3.zero;
                    _currentWeapon.transform.localScale = Vector3.one;
                    var allSlots = currWeaponArmature.GetSlots();
                    _currentWeapon.AimPointsList = new List<BaseModels.Weapon.AGun.AimPoints>();
                    eSavca.Utils.Utilities.Each<DragonBones.Slot>(allSlots, (DragonBones.Slot itemSlot, int countSlot) =>
                    {
                        if (itemSlot.name.Contains("AimInit"))
                        {
                            Transform transformInit = (itemSlot.display as GameObject).transform;
                            // Drops the 7-character "AimInit" prefix; for example "AimInit2"
                            // yields "2" and is paired with the slot named "AimEnd2". An AimInit
                            // slot with no matching AimEnd adds nothing.
                            string index = itemSlot.name.Substring(7, itemSlot.name.Length - 7);
                            eSavca.Utils.Utilities.Each<DragonBones.Slot>(allSlots, (DragonBones.Slot n, int i) =>
                            {
                                if (n.name == "AimEnd" + index)
                                {
                                    _currentWeapon.AimPointsList.Add(new BaseModels.Weapon.AGun.AimPoints()
                                    {
                                        AimInitPoint = transformInit,
                                        AimEndPoint = (n.display as GameObject).transform
                                    });
                                }
                            });
                        }
                    });

                    _currentWeapon.ForceUseAmmo = forcedAmmo;
                    _currentWeapon.LevelWeapon = _botWeaponLevelInjected;

                    // OnGunShoot is handed to the gun, which calls it on each shot to move the
                    // state machine into Shot.
                    _currentWeapon.Init(weaponSkinType, weaponRarity, familyID, photonID, OnGunShoot, photonView_isMine, critCh, critDmg, IsBotPlayer);
                    //OnGunShoot - тригер стрельбы
                }
            });
        }

        /// <summary>
        /// The indicator image is only driven for human players; it shows while the stick passes
        /// Settings.CONDITION_JoystickGunFire.
        /// </summary>
        public void Fire(Vector2 attackJoystickValue, int FamID)
        {
            if (_currentWeapon != null)
            {
                _currentWeapon.Fire(attackJoystickValue, FamID);
            }

            if (!_isBotPlayer)
            {
                if (Settings.CONDITION_JoystickGunFire(attackJoystickValue))
                {
                    SingletonMonoBehaviour<Utils.IndicatorImage>.Instance.Activate();
                }
                else
                {
                    SingletonMonoBehaviour<Utils.IndicatorImage>.Instance.Deactivate();
                }
            }
        }

        public void CancelFire(Vector2 attackJoystickValue, int FamID)
        {
            if (_currentWeapon != null)
            {
                _currentWeapon.CancelFire(attackJoystickValue, FamID);
            }

            // Deactivates the indicator for bots as well as humans.
            SingletonMonoBehaviour<Utils.IndicatorImage>.Instance.Deactivate();
        }

        public void MeleeAttack()
        {
            if (_currState != null)
            {
                _currState.DoMeleeAttack();
            }
        }

        public void SpecialAttack()
        {
            if (_currState != null)
            {
                _currState.DoSpecialAttack();
            }
        }

        public void SpecialAttackEnd()
        {
            if (_currState != null)
            {
                _currState.OnSpecialAttackEnd();
            }
        }

        /// <summary>
        /// Returns the gun's reload value, or 1 when no weapon is installed.
        /// </summary>
        public float ReloadWeapon()
        {
            if (_currentWeapon != null)
            {
                return _currentWeapon.ReloadMagazine();
            }
            return 1f;
        }

        public bool IsReloading()
        {
            if (_currentWeapon != null)
            {
                return _currentWeapon.IsReloading();
            }
            return false;
        }

        /// <summary>
        /// Gun callback; Idle turns it into a move to Shot, and states that do not override DoShot
        /// ignore it.
        /// </summary>
        internal void OnGunShoot(float kickBackForce)
        {
            if (_currState != null)
            {
                _currState.DoShot(kickBackForce);
            }
        }

        private IAttackBasicState _currState, _prevState;

        public IAttackBasicState CurrentState
        {
            get { return _currState; }
            set { _currState = value; }
        }

        public IAttackBasicState PreviousState
        {
            get { return _prevState; }
            set { _prevState = value; }
        }
    }
}
