/*
 * Gun component whose Init reads the weapon's stats from the guns database and the card buff
 * values. It then places a camera follow point, a fire effect and, for local no-zoom guns, an aim
 * hint at the middle barrel. Last, it builds a four-state machine: ReadyToFire, FirePerform,
 * LoadingBullet and ReloadMagazine. Fire, CancelFire and ReloadMagazine pass input to the current
 * state, and Update ticks that state every frame. Ammo counters are capped in their setters and,
 * for player-owned guns, copied into the profile's progress data on every change. Until Init
 * builds the states, _currState is null, so input and Update do nothing.
 */
using System;
using System.Collections.Generic;
using Database;
using Database.PlayerData;
using Database.Utils;
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using Factory;
using GameplayCore.BaseModels.Ammunition;
using GameplayCore.BaseModels.Weapon.Behaviour;
using GameplayCore.Managers;
using GameplayCore.SpecificModels.ProjectileLine;
using UnityEngine;
using Utils.SomeHeplers;

namespace GameplayCore.BaseModels.Weapon
{
    public abstract class AGun : MonoBehaviour, IWeapon, IStateObject<IBasicGunBehaviour>
    {
        /// <summary>
        /// One barrel: AimInitPoint is where a bullet spawns, and the vector from it to AimEndPoint
        /// gives the shot direction.
        /// </summary>
        [Serializable]
        protected internal struct AimPoints
        {
            public Transform AimInitPoint;
            public Transform AimEndPoint;
        }
        
        /// <summary>
        /// Must hold at least one entry before Init, which indexes the middle entry (Count/2, so 1
        /// for three barrels, 0 for one).
        /// </summary>
        [Tooltip("As many barrel point will be, the same amount of bullets the gun will fire")]
        [SerializeField] private List<AimPoints> _aimPoints;
        
        private AmmoType _ammoType;
        private WeaponZoomType _zoomType;
        private float _damage;
        private float _bulletFireVelocity;
        private WeaponSkinsType _weaponSkinType;
        private WeaponRariryType _weaponRarityType;
        private GameObject _aimCameraFollowPoint;
        private int _totalBullets;
        private bool _isBotOwner;
        private int _totalBulletsInMagazine;
        private AFireEffectObject _fireEffect;
        private HintAimObject _hintAimObject;
        private float _critCh;
        private float _critDmg;
        private float _speedFire;
        private int _magazineVolume;
        private float _magazineTimeReload;
        /// <summary>
        /// Default reserve cap, replaced by MaxAmountBulletsHold when a database entry matches.
        /// </summary>
        private int _maxAmountBullets = 30;
        /// <summary>
        /// Scales the barrel vector when placing the camera follow point; 1 puts it exactly on
        /// AimEndPoint.
        /// </summary>
        private float _camFollowPointDistMultiplier = 1;

        /// <summary>
        /// Fallback values that stay in effect if Init finds no database entry for the weapon type.
        /// </summary>
        protected AGun()
        {
            _speedFire = 1.25f;
            _magazineVolume = 3;
            _magazineTimeReload = 1;
        }

        protected internal AmmoType AmmoType => _ammoType;
        protected internal WeaponZoomType ZoomType => _zoomType;
        protected internal float Damage => _damage;

        protected internal List<AimPoints> AimPointsList
        {
            get => _aimPoints;
            set => _aimPoints = value;
        }

        public WeaponSkinsType GetWeaponSkinType => _weaponSkinType;
        public WeaponRariryType GetWeaponRarityType => _weaponRarityType;
        public int LevelWeapon { get; set; }
        /// <summary>
        /// Zero (the enum's default) means use the database ammo; any other value set before Init
        /// replaces it.
        /// </summary>
        public AmmoType ForceUseAmmo { private get; set; }
        protected internal GameObject AimCamFP => _aimCameraFollowPoint;

        /// <summary>
        /// Reserve rounds outside the magazine, capped at _maxAmountBullets; only the upper bound
        /// is enforced.
        /// </summary>
        public int TotalBulletsLeft
        {
            get => _totalBullets;
            set
            {
                if (value > _maxAmountBullets) value = _maxAmountBullets;
                _totalBullets = value;
                // Player guns write every change through to the profile singleton so the counter
                // is saved; bot guns skip this.
                if (!_isBotOwner) SingletonEObject<ProfManager>.Instance.DataGameProgress.CurrentHoldedBullets = _totalBullets;
            }
        }

        protected internal bool IsBotOwner => _isBotOwner;

        public int TotalBulletsLeftInMagazine
        {
            get => _totalBulletsInMagazine;
            set
            {
                // Capped at the current magazine volume, so a reload's final assignment can never
                // overfill.
                if (value > _magazineVolume) value = _magazineVolume;
                _totalBulletsInMagazine = value;
                if (!_isBotOwner) SingletonEObject<ProfManager>.Instance.DataGameProgress.CurrentMagazineAmmunition = _totalBulletsInMagazine;
            }
        }

        protected internal AFireEffectObject FireEffect => _fireEffect;

        protected internal HintAimObject HintAimObj => _hintAimObject;

        protected internal float CritChance => _critCh;

        protected internal float CritDamage => _critDmg;

        /// <summary>
        /// Call once per equip; for a bot, set LevelWeapon (and ForceUseAmmo if needed) first,
        /// because both are read here.
        /// </summary>
        public virtual void Init(WeaponSkinsType weaponSkinType, WeaponRariryType weaponRarityType, int familyID,
            int photonID, Action<float> onGunShootAction, bool photonView_isMine, float critChance, float criticalDmg,
            bool isBotOwner = false)
        {
            _weaponSkinType = weaponSkinType;
            _weaponRarityType = weaponRarityType;
            _isBotOwner = isBotOwner;
            _critCh = critChance;
            _critDmg = criticalDmg;
            
            
            // A remote copy of a networked player's gun keeps only skin, rarity and crit values,
            // gets no state machine, and so ignores Fire and Update.
            if (!photonView_isMine && !_isBotOwner) return; // no Photon is Mine? See ya!

            
            GunsDatabase gunDbs = (GunsDatabase) SingletonObject<ObjectsFactory>.Instance.GetDatabase(DatabaseType.Guns);
            CardWeaponDatabase cardWeaponDB =
                (CardWeaponDatabase) SingletonObject<ObjectsFactory>.Instance.GetDatabase(
                    DatabaseType.CardWeapon);
            
            WeaponType gunType = DataUtils.GetWeaponType(weaponSkinType);
            UserCard_WEAPONS usedCardObj = !isBotOwner
                ? SingletonEMonoBehaviour<FirebaseRDB>.Instance.GetUserCard(gunType, weaponRarityType)
                : new UserCard_WEAPONS(){RarityType = weaponRarityType, Type = gunType,
                    CurrentLevel = LevelWeapon};
            LevelWeapon = usedCardObj.CurrentLevel;

            // The buff values supply attack speed, damage and magazine volume; the database entry
            // supplies the rest.
            var buffData = DataUtils.GetFinalBuffValue(gunType, usedCardObj.RarityType, usedCardObj.CurrentLevel);
            FireEffectType fireEffect = FireEffectType.None;
                        
            // Every entry whose Type matches overwrites the fields, so the last match wins; with
            // no match, damage stays 0 and the effect stays None.
            Utilities.Each(gunDbs.Data, (item, count) =>
            {
                if (item.Type != gunType) return;
                
                _ammoType = ForceUseAmmo == 0 ? item.AmmoType : ForceUseAmmo;
                _zoomType = item.ZoomType;
                _speedFire = buffData.SpeedAttack;
                _damage = buffData.Damage;
                _bulletFireVelocity = item.SpeedBulletVelocity;
                _magazineVolume = buffData.AmountBulletAdding;
                _magazineTimeReload = item.TimeMagazineReload;
                _maxAmountBullets = item.MaxAmountBulletsHold;
                _camFollowPointDistMultiplier = item.MultiplierDistanceCamF;
                fireEffect = item.FireType;
            });

            // A new gun starts with a full reserve and a full magazine, through the capping
            // setters.
            TotalBulletsLeft = _maxAmountBullets;
            TotalBulletsLeftInMagazine = _magazineVolume;
            
            // Middle barrel index, such as 3 points → 1 or 2 points → 1; the camera point, effect,
            // hint and zoom all hang from it.
            int middlePoint = Mathf.FloorToInt(AimPointsList.Count * 0.5f);
            _aimCameraFollowPoint = new GameObject("PCamFollow_" + weaponSkinType);
            _aimCameraFollowPoint.transform.SetParent(AimPointsList[middlePoint].AimEndPoint.parent);
            // Position is init + m·(end − init); with m = 1.5 the point sits half a barrel length
            // beyond the muzzle end.
            _aimCameraFollowPoint.transform.position = AimPointsList[middlePoint].AimInitPoint.position +
                                                       _camFollowPointDistMultiplier * (AimPointsList[middlePoint].AimEndPoint.position - AimPointsList[middlePoint].AimInitPoint.position);
            _aimCameraFollowPoint.transform.localScale = Vector3.one;
            
            // Calling Init again replaces the previous effect instead of stacking a second one.
            if (_fireEffect) Destroy(_fireEffect.gameObject); _fireEffect = null;
            // The prefab path comes from Settings by effect type, so every FireEffectType used in
            // the database needs an entry there.
            _fireEffect = SingletonObject<ObjectsFactory>.Instance
                .GetGameObjectFromResources(Settings.WeaponFireEffectPaths[fireEffect]).GetComponent<AFireEffectObject>();
            _fireEffect.transform.SetParent(AimPointsList[middlePoint].AimEndPoint);
            _fireEffect.transform.localPosition = Vector3.zero;
            _fireEffect.transform.localEulerAngles = Vector3.zero;
            
            // The aim hint is made only for the local player's no-zoom gun, and an earlier one is
            // destroyed first.
            if (_zoomType == WeaponZoomType.NoZoom && photonView_isMine && !isBotOwner)
            {
                if(_hintAimObject) Destroy(_hintAimObject.gameObject); _hintAimObject = null;
                _hintAimObject = SingletonObject<ObjectsFactory>.Instance
                    .GetGameObjectFromResources("Others/GunUtils/HintAim").GetComponent<HintAimObject>();
                _hintAimObject.transform.SetParent(AimPointsList[middlePoint].AimEndPoint);
                _hintAimObject.transform.localPosition = Vector3.zero;
                _hintAimObject.transform.localEulerAngles = Vector3.zero;
            }
            
            // Delay between shots in seconds; speed 2 gives 0.5 s in LoadingBullet.
            float loadingTimeTick = 1f / _speedFire;
            ReadyToFire readyToFireState = new ReadyToFire(this);
            FirePerform performFireState = new FirePerform(this, familyID, photonID, onGunShootAction, _bulletFireVelocity);
            LoadingBullet loadingBulletState = new LoadingBullet(this, loadingTimeTick);
            ReloadMagazine reloadMagazineState = new ReloadMagazine(this, _magazineVolume, _magazineTimeReload);
            
            // The AvailableStates arrays form the cycle Ready → Fire → Loading → Ready, with
            // reload reachable from the first three and leading back to Loading.
            readyToFireState.AvailableStates = new ABasicGunBehaviour[] {performFireState, reloadMagazineState};
            performFireState.AvailableStates = new ABasicGunBehaviour[] {loadingBulletState, reloadMagazineState};
            loadingBulletState.AvailableStates = new ABasicGunBehaviour[] {readyToFireState, reloadMagazineState};
            reloadMagazineState.AvailableStates = new ABasicGunBehaviour[] {loadingBulletState};
            
            // The gun starts in ReadyToFire, and Enable sets the player's load indicator to full.
            _currState = readyToFireState;
            _currState.Enable();
        }

        /// <summary>
        /// Removes the last camera target, which Fire pushed, before the state handles the release;
        /// zoom guns fire at this point.
        /// </summary>
        public virtual void CancelFire(Vector2 attackJoystickValue, int FamID)
        {
            if (!IsBotOwner)
                Camera.main.GetComponent<FollowTarget>().RemoveLast();
            
            _currState?.OnUnpressJoystick(attackJoystickValue, FamID);
        }

        /// <summary>
        /// Camera tracking of the follow point is added after the state acts; CancelFire pops the
        /// last target.
        /// </summary>
        public virtual void Fire(Vector2 attackJoystickValue, int FamID)
        {
            _currState?.TryToFire(attackJoystickValue, FamID);
            
            if (!IsBotOwner && _aimCameraFollowPoint != null)
                Camera.main.GetComponent<FollowTarget>().AddTarget(_aimCameraFollowPoint.transform);
        }

        /// <summary>
        /// Returns the reload duration even when the current state ignores the request, as
        /// ReloadMagazine itself does because it keeps the base no-op.
        /// </summary>
        public virtual float ReloadMagazine()
        {
            _currState?.DoReloadMagazine();
            return _magazineTimeReload;
        }

        /// <summary>
        /// The check is by state type, so it holds for exactly as long as the ReloadMagazine state
        /// is current.
        /// </summary>
        public virtual bool IsReloading() => _currState is ReloadMagazine;

        /// <summary>
        /// Hook for subclasses, called once per volley after the effects and before the shoot
        /// callback.
        /// </summary>
        protected internal virtual void OnFireAction()
        {
            
        }

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        /// <summary>
        /// Per-frame tick that drives the timers in LoadingBullet and ReloadMagazine.
        /// </summary>
        protected virtual void Update()
        {
            _currState?.OnFrameUpdate();
        }

        /// <summary>
        /// Builds the zoom aid under the middle barrel; states call it only while ZoomSys is null
        /// and destroy it on release.
        /// </summary>
        protected internal void InstallZoomSystem()
        {
            /* Zoom is off */
            if(_zoomType == WeaponZoomType.NoZoom) return;
            
            int totalPoints = AimPointsList.Count;
            int pointNr = Mathf.FloorToInt(totalPoints * 0.5f);
            ZoomSys = new GameObject("ZoomSys");
            ZoomSys.transform.parent = AimPointsList[pointNr].AimEndPoint;
            ZoomSys.transform.localPosition = Vector3.zero;
            ZoomSys.transform.localScale = Vector3.one;
            switch (_zoomType)
            {
                case WeaponZoomType.Laser:
                    // The scope prefab is turned −90° about Z to line up with the barrel.
                    ZoomSys.transform.localEulerAngles = new Vector3(0, 0, -90);
                    
                    GameObject zm = SingletonObject<ObjectsFactory>.Instance.GetGameObjectFromResources("ZoomSystems/AwpScope");
                    zm.transform.parent = ZoomSys.transform;
                    zm.transform.localPosition = Vector3.zero;
                    zm.transform.localEulerAngles = Vector3.zero;
                    break;
                
                case WeaponZoomType.ParabolicLaser:
                    var zm2 = SingletonObject<ObjectsFactory>.Instance
                        .GetGameObjectFromResources("ZoomSystems/ParaLaser").GetComponent<ParabolicLaser>();
                    zm2.transform.parent = ZoomSys.transform;
                    zm2.transform.localPosition = Vector3.zero;
                    zm2.transform.localEulerAngles = Vector3.zero;
                    
                    // The laser gets live references, so it follows the barrel's current position
                    // and angle each time it reads them.
                    zm2.Init(
                        new eSavca.Reference.Ref<Vector3>(() => ZoomSys.transform.position),
                        new eSavca.Reference.Ref<float>(() =>
                        {
                            Vector3 vecRotCalc =
                                AimPointsList[pointNr].AimEndPoint.position - AimPointsList[pointNr].AimInitPoint.position;
                            // The angle is in radians from the x axis, so a barrel pointing
                            // straight up, (0, 1), gives π/2.
                            return Mathf.Atan2(vecRotCalc.y, vecRotCalc.x);
                        }), 
                        _bulletFireVelocity * 98 / 100);
                    break;
            }
        }

        /// <summary>
        /// Null means no zoom aid is shown; LoadingBullet and ReadyToFire create and destroy it.
        /// </summary>
        protected internal GameObject ZoomSys;
        
        /// <summary>
        /// CurrentState and PreviousState exist for IStateObject, and the state base class reads
        /// and swaps them.
        /// </summary>
        public IBasicGunBehaviour CurrentState
        {
            get => _currState;
            set => _currState = value; 
        }

        public IBasicGunBehaviour PreviousState
        {
            get => _prevState;
            set => _prevState = value;
        }

        private IBasicGunBehaviour _currState;

        private IBasicGunBehaviour _prevState;
    }
}
