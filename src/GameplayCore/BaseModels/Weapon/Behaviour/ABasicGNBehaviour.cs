/*
 * Behaviour states of AGun's gun state machine. Each subclasses ABasicGunBehaviour, whose input
 * hooks do nothing by default. ReadyToFire either fires or opens a zoom aid. FirePerform spawns
 * one bullet per barrel and then moves to LoadingBullet or to reloading. LoadingBullet waits out
 * the shot delay, and ReloadMagazine refills the magazine gradually. States reach the gun through
 * StateOwner and switch with GotoState, optionally passing a Pack whose Parameters carry the
 * family id.
 */
using eSavca.StateMachine;
using GameplayCore.BaseModels.Ammunition;
using GameplayCore.Managers;
using UnityEngine;
using GameplayCore.BaseModels.Weapon.Behaviour;
using eSavca.Observer;
using eSavca.Utils;
using eSavca.Utils.Singletons;
using Factory;
using Utils.Singletons;
using Utils.SomeHeplers;

namespace GameplayCore.BaseModels.Weapon.Behaviour
{
    /// <summary>
    /// Default no-op handlers for the four calls AGun forwards, so each state overrides only the
    /// input it reacts to.
    /// </summary>
    public abstract class ABasicGunBehaviour : ABaseState<AGun, ABasicGunBehaviour, IBasicGunBehaviour>, IBasicGunBehaviour
    {
        public ABasicGunBehaviour(AGun item) : base(item)
        {
        }

        public virtual void TryToFire(Vector2 attackJoystickValue, int FamID)
        {
        }

        public virtual void OnFrameUpdate()
        {
        }

        public virtual void OnUnpressJoystick(Vector2 attackJoystickValue, int FamID)
        {
        }

        public virtual void DoReloadMagazine()
        {
        }
    }
    /* END ABasicGNBehaviour */

    
    internal class FirePerform : ABasicGunBehaviour
    {
        /// <summary>
        /// Fixed at Init: the shooter's photon id, for bot collider lookup and bullet ownership,
        /// and the recoil callback.
        /// </summary>
        private readonly int _familyID, _photonID;
        private readonly System.Action<float> _onGunShootAction;
        private readonly float _bulletVelocityInit;

        public FirePerform(AGun item, int familyID, int photonID, System.Action<float> onGunShootAction, float bulletVel) : base(item)
        {
            _familyID = familyID;
            _photonID = photonID;
            _onGunShootAction = onGunShootAction;
            _bulletVelocityInit = bulletVel;
        }

        public override void Disabled()
        {
        }

        public override void Enabled()
        {
        }

        /// <summary>
        /// Parameters[0] must be a boxed int family id; the parameterless Enabled does nothing, so
        /// the fire state needs this data.
        /// </summary>
        public override void Enabled(Pack data)
        {
            float kickForce = 1;
            int FamId = (int) data.Parameters[0];
            
            if (StateOwner.TotalBulletsLeftInMagazine > 0)
            {
                // One bullet per barrel while rounds remain; 3 barrels with 2 rounds give 2
                // bullets, and the third barrel is skipped.
                for (int i = 0; i < StateOwner.AimPointsList.Count; i++)
                {
                    if (StateOwner.TotalBulletsLeftInMagazine <= 0) continue;

                    ABaseAmmo temp_ammo =
                        (ABaseAmmo)SingletonObject<ObjectsFactory>.Instance.CreateObject(StateOwner.AmmoType,
                            new Vector2(StateOwner.AimPointsList[i].AimInitPoint.position.x,
                                StateOwner.AimPointsList[i].AimInitPoint.position.y));

                    // Stops the bullet from hitting its own shooter; bots are found by photon id,
                    // and a failed ignore call is swallowed.
                    if (StateOwner.IsBotOwner)
                    {
                        var foundEnemy = SingletonPhotonPunBehaviour<LevelManager>.Instance.Game.GetBotPlayerByID(_photonID);
                        if (foundEnemy)
                        {
                            try
                            {
                                Physics2D.IgnoreCollision(temp_ammo.Coll2D, foundEnemy.Coll2D);
                            }
                            catch (System.Exception)
                            {
                               
                            }
                        }
                    }
                    else
                    {
                        Physics2D.IgnoreCollision(temp_ammo.Coll2D, SingletonPhotonPunBehaviour<LevelManager>.Instance.Game.MyWarrion.Coll2D);
                    }

                    
                    temp_ammo.transform.position = new Vector2(StateOwner.AimPointsList[i].AimInitPoint.position.x,
                        StateOwner.AimPointsList[i].AimInitPoint.position.y);
                    
                    // Float roll from 0 to 99.9 compared with CritChance as a percentage; 25 crits
                    // about a quarter of the time, and 99.9 or more always crits.
                    bool critHit = Random.Range(0, 99.9f) <= StateOwner.CritChance;
                    
                    temp_ammo.Initialize(
                        new Vector2(StateOwner.AimPointsList[i].AimEndPoint.position.x,
                            StateOwner.AimPointsList[i].AimEndPoint.position.y), FamId,
                        _photonID, _bulletVelocityInit, StateOwner.GetWeaponSkinType, StateOwner.GetWeaponRarityType,
                        StateOwner.LevelWeapon, critHit, StateOwner.IsBotOwner);
                    
                    
                    // The crit bonus is a random share of CritDamage% of Damage; Damage 40 with
                    // CritDamage 50 adds floor(0..20), so 40–60.
                    temp_ammo.HitForce = StateOwner.Damage + Mathf.FloorToInt(Random.Range(0,
                        critHit ? StateOwner.CritDamage * .01f * StateOwner.Damage : 0));

                    temp_ammo.transform.LookAt(new Vector2(StateOwner.AimPointsList[i].AimEndPoint.position.x,
                        StateOwner.AimPointsList[i].AimEndPoint.position.y));

                    // Recoil uses the last bullet spawned, or stays 1 when no bullet was made.
                    kickForce = temp_ammo.KickBackForce;
                    
                    StateOwner.TotalBulletsLeftInMagazine--;
                }

                // The effect, hint, subclass hook and recoil callback run once per volley, not
                // once per bullet.
                StateOwner.FireEffect.OnShoot();
                if (StateOwner.HintAimObj != null)
                {
                    StateOwner.HintAimObj.OnShoot();
                }
                StateOwner.OnFireAction();
                _onGunShootAction.Invoke(kickForce);
            }
            else
            {
                // When a player fires an empty magazine, a reload press is simulated; if it
                // reports true, this method returns without changing state.
                if (!StateOwner.IsBotOwner)
                {
                    if (SingletonPhotonPunBehaviour<LevelManager>.Instance.AttackCtrlView.SimulateReloadBtnPress())
                        return;
                }
            }

            
            // Bots reload by themselves as soon as a volley empties the magazine.
            if (StateOwner.IsBotOwner && StateOwner.TotalBulletsLeftInMagazine == 0)
            {
                DoReloadMagazine();
                return;
            }

            // A player's volley that empties the magazine triggers the same simulated reload
            // press.
            if (!StateOwner.IsBotOwner)
            {
                if (StateOwner.TotalBulletsLeftInMagazine == 0 &&
                    SingletonPhotonPunBehaviour<LevelManager>.Instance.AttackCtrlView.SimulateReloadBtnPress())
                    return;
            }

            // Otherwise the gun waits out the shot delay before it can fire again.
            GotoState<LoadingBullet>();
        }

        public override void DoReloadMagazine()
        {
            GotoState<ReloadMagazine>();
        }
    }
    /* END FirePerform */

    
    
    internal class LoadingBullet : ABasicGunBehaviour
    {
        /// <summary>
        /// Shot delay in seconds, which is 1 / attack speed.
        /// </summary>
        private readonly float _timeStateLive;
        private float _timeCount;

        public LoadingBullet(AGun item, float delayNextState) : base(item)
        {
            _timeStateLive = delayNextState;
        }

        public override void Disabled()
        {
        }

        /// <summary>
        /// The count starts at one frame's deltaTime, so a delay shorter than one frame returns to
        /// ReadyToFire at once.
        /// </summary>
        public override void Enabled()
        {
            _timeCount = Time.deltaTime;
            CheckEndState();
        }

        /// <summary>
        /// Resumes with elapsed time passed as a boxed float in Parameters[0].
        /// </summary>
        public override void Enabled(Pack data)
        {
            _timeCount = (float)data.Parameters[0];
            CheckEndState();
        }

        /// <summary>
        /// Player UI gets the fraction of the delay elapsed; 0.25 s into 0.5 s shows 0.5.
        /// </summary>
        public override void OnFrameUpdate()
        {
            _timeCount += Time.deltaTime;
            if (!StateOwner.IsBotOwner)
            {
                SingletonPhotonPunBehaviour<LevelManager>.Instance.AttackCtrlView
                    .CurrentBulletLoadedValue(_timeCount / _timeStateLive);
            }

            CheckEndState();
        }

        /// <summary>
        /// Holding the stick during the delay opens a zoom gun's aid for players, but it never
        /// fires from this state.
        /// </summary>
        public override void TryToFire(Vector2 attackJoystickValue, int FamID)
        {
            if(StateOwner.ZoomType == WeaponZoomType.NoZoom) return;
            
            if (StateOwner.ZoomSys == null && !StateOwner.IsBotOwner)
            {
                StateOwner.InstallZoomSystem();
            }
        }

        /// <summary>
        /// Releasing during the delay closes the zoom aid without firing.
        /// </summary>
        public override void OnUnpressJoystick(Vector2 attackJoystickValue, int FamID)
        {
            if (StateOwner.ZoomSys != null)
            {
                Object.Destroy(StateOwner.ZoomSys.gameObject);
                StateOwner.ZoomSys = null;
            }
        }

        public override void DoReloadMagazine()
        {
            GotoState<ReloadMagazine>();
        }
        
        
        private void CheckEndState()
        {
            if (_timeCount >= _timeStateLive)
            {
                GotoState<ReadyToFire>();
            }
        }
    }
    /* END LoadingBullet */

    
    
    internal class ReadyToFire : ABasicGunBehaviour
    {
        public ReadyToFire(AGun item) : base(item)
        {
        }

        public override void Disabled()
        {
        }

        /// <summary>
        /// Marks the round as fully loaded in the player's attack UI.
        /// </summary>
        public override void Enabled()
        {
            if (!StateOwner.IsBotOwner)
                SingletonPhotonPunBehaviour<LevelManager>.Instance.AttackCtrlView.CurrentBulletLoadedValue(1);
        }

        public override void Enabled(Pack data)
        {
        }

        public override void TryToFire(Vector2 attackJoystickValue, int FamID)
        {
            // Grouped as (no zoom AND stick past the fire condition) OR bot; other calls install
            // the zoom aid once, which returns at once for no-zoom guns.
            if (StateOwner.ZoomType == WeaponZoomType.NoZoom &&
                Settings.CONDITION_JoystickGunFire(attackJoystickValue) || StateOwner.IsBotOwner)
            {
                GotoState<FirePerform>(new Pack() {Parameters = new object[] {FamID}});
            }
            else if(StateOwner.ZoomSys == null)
            {
                StateOwner.InstallZoomSystem();
            }
        }

        /// <summary>
        /// Zoom guns fire on release, and only if the aid is open and the release vector passes the
        /// fire condition; a weak release just cancels.
        /// </summary>
        public override void OnUnpressJoystick(Vector2 attackJoystickValue, int FamID)
        {
            /* Next state - FirePerform */
            if (StateOwner.ZoomSys != null)
            {
                var usedLaser = StateOwner.ZoomType == WeaponZoomType.Laser;
                Object.Destroy(StateOwner.ZoomSys.gameObject);
                StateOwner.ZoomSys = null;

                if (Settings.CONDITION_JoystickGunFire(attackJoystickValue))
                {
                    if (usedLaser)
                    {
                        // For the scope, a camera target is left at the follow point and destroyed
                        // after 0.25 s.
                        GameObject dPoint = new GameObject("AWP_DelayedPoint");
                        Object.Destroy(dPoint, .25f);
                        dPoint.transform.position = StateOwner.AimCamFP.transform.position;
                        Camera.main.GetComponent<FollowTarget>().AddTarget(dPoint.transform);
                    }
                    GotoState<FirePerform>(new Pack() {Parameters = new object[] {FamID}});
                }
            }
        }

        public override void DoReloadMagazine()
        {
            GotoState<ReloadMagazine>();
        }
    }
    /* END ReadyToFire */

    
    internal class ReloadMagazine : ABasicGunBehaviour
    {
        private readonly int _maxBulletsInMagazine;
        private readonly float _reloadTime;
        private float _timeLoad;
        /// <summary>
        /// Looping reload sound, made on entering the state and destroyed on leaving it.
        /// </summary>
        private GameObject _soundBurnFX;
        
        /// <summary>
        /// Final magazine and reserve counts, with the per-round interval and its timer.
        /// </summary>
        private int _nextVal_bulletsToMagaz, _nextVal_bulletsHold;
        private float _bulletPerTime;
        private float _bulletPerTime_count;

        public ReloadMagazine(AGun item, int maxMagazineBulletsAmount, float magazineReloadTime) : base(item)
        {
            _maxBulletsInMagazine = maxMagazineBulletsAmount;
            _reloadTime = magazineReloadTime;
        }

        /// <summary>
        /// Leaving the state by any route stops the loop sound.
        /// </summary>
        public override void Disabled()
        {
            Object.Destroy(_soundBurnFX);
            _soundBurnFX = null;
        }

        /// <summary>
        /// Worked example with reserve 10, magazine 1, max 3, reload 2 s: sum 11 gives magazine 3
        /// and reserve 8. That leaves 2 rounds over 2 s, so one round per second.
        /// </summary>
        public override void Enabled()
        {
            AddSoundFX();
            
            // With an empty reserve the timer starts at reloadTime − 1, leaving one second to
            // finish.
            _timeLoad = StateOwner.TotalBulletsLeft > 0 ? 0 : _reloadTime - 1 ;

            var sum = StateOwner.TotalBulletsLeft + StateOwner.TotalBulletsLeftInMagazine;
            _nextVal_bulletsToMagaz = _maxBulletsInMagazine > sum
                ? sum
                : _maxBulletsInMagazine;

            _nextVal_bulletsHold = sum - _nextVal_bulletsToMagaz;
            
            float timesLeft = _reloadTime - _timeLoad;
            int bulletsToLoad = _nextVal_bulletsToMagaz - StateOwner.TotalBulletsLeftInMagazine;
            // When nothing is to load, the divisor is 0 and the float result is infinity or NaN,
            // so the per-round step never fires.
            _bulletPerTime = timesLeft / bulletsToLoad;
            _bulletPerTime_count = 0;
        }

        public override void Enabled(Pack data)
        {
        }

        /// <summary>
        /// Rounds move one at a time for the UI; the end of the reload then sets exact totals, so
        /// frame timing cannot leave counts off.
        /// </summary>
        public override void OnFrameUpdate()
        {
            _timeLoad += Time.deltaTime;
            _bulletPerTime_count += Time.deltaTime;
            if (_bulletPerTime_count >= _bulletPerTime)
            {
                _bulletPerTime_count = 0;
                StateOwner.TotalBulletsLeftInMagazine++;
                StateOwner.TotalBulletsLeft--;
            }
            
            if (_timeLoad >= _reloadTime)
            {
                // Exact final counts, taken from the sum computed on entry.
                StateOwner.TotalBulletsLeftInMagazine = _nextVal_bulletsToMagaz;
                StateOwner.TotalBulletsLeft = _nextVal_bulletsHold;
                if (!StateOwner.IsBotOwner)
                {
                    SingletonPhotonPunBehaviour<LevelManager>.Instance.AttackCtrlView.OnReloadEnd();
                }

                GotoState<LoadingBullet>();
            }
        }

        /// <summary>
        /// The loop sound is parented to the gun so it follows it.
        /// </summary>
        private void AddSoundFX()
        {
            _soundBurnFX = SingletonMonoBehaviour<SoundManager>.Instance
                .CreateLoopSound(SoundCollection.Weapon_Reload);
            _soundBurnFX.transform.SetParent(StateOwner.transform);
            _soundBurnFX.transform.localPosition = Vector3.zero;
        }
    }
    /* END ReloadMagazine */
}
