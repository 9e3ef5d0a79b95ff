/*
 * A networked projectile that steps itself through the Flying, OnObstacleHit and OnExplodingByHit
 * states. Awake parks it with its collider off. Initialize stores the weapon data, builds the
 * states starting in Flying, turns collision on only for the owning client, and tells other
 * clients to copy the shot. It also makes the projectile ignore live players of its own family.
 * Remote copies arrive through PunRPCCall_BaseAmmo_Init, drop their collider and run Initialize
 * with default weapon data. Owner explosions are mirrored through PunRPCCall_BaseAmmo_OnExplode,
 * which is ignored until initialization is done.
 */
#region

using eSavca.Observer;
using eSavca.StateMachine;
using Factory;
using GameplayCore.BaseModels.Ammunition.AmmoBehaviour;
using GameplayCore.BaseModels.GameObj;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.Managers;
using Photon;
using UnityEngine;
using Utils.Singletons;
using BasicBehaviour = GameplayCore.BaseModels.Warrior.BasicBehaviour;
using IAmmoState = GameplayCore.BaseModels.Ammunition.AmmoBehaviour.IBaseBehaviour;

#endregion

namespace GameplayCore.BaseModels.Ammunition
{
    public abstract class ABaseAmmo : ADynamicObject, IStateObject<IAmmoState>
    {
        [SerializeField]
        [Tooltip("The force that will influence warrior hands once the shoot is done")]
        private float _kickBackForce;

        /// <summary>
        /// When true, Flying sets a velocity once and leaves the rest to the physics body. When
        /// false, Flying moves the body itself on every fixed step.
        /// </summary>
        [Tooltip("For those ammo type like Rakets")] public bool ParabolicFly;

        private WeaponSkinsType _weaponSkinTypeBelong;
        private WeaponRariryType _weaponRarTypeBelong;
        private int _weaponLevelBelong;
        private bool _isCriticalDmg;
        protected ABaseAmmo()
        {
        }

        private IAmmoState _currState;
        private IAmmoState _prevState;

        private bool FLAG_initDone;

        #region Properties

        public float KickBackForce
        {
            get { return _kickBackForce; }
        }

        public WeaponSkinsType WeaponSkinTypeBelong
        {
            get { return _weaponSkinTypeBelong; }
        }

        public WeaponRariryType WeaponRarTypeBelong
        {
            get{ return _weaponRarTypeBelong;}
        }
        public int WeaponLevelBelong
        {
            get{ return _weaponLevelBelong; }
        }

        public bool IsCritical
        {
            get { return _isCriticalDmg; }
        }

        #endregion

        #region IStateObject implementation

        /// <summary>
        /// Implemented explicitly, so the current and previous state are reachable only through the
        /// IStateObject interface.
        /// </summary>
        IAmmoState IStateObject<IAmmoState>.CurrentState
        {
            get { return _currState; }
            set { _currState = value; }
        }

        IAmmoState IStateObject<IAmmoState>.PreviousState
        {
            get { return _prevState; }
            set { _prevState = value; }
        }

        #endregion

        #region Unity functions

        protected override  void Awake()
        {
            base.Awake();

            // The collider stays off and the object sits far back on z until Initialize decides
            // whether this copy should collide.
            Coll2D.enabled = false;
            transform.position = new Vector3(0, 0, -9999f);
        }

        protected override void Update()
        {
            base.Update();
            if(_currState != null) _currState.OnFrameUpdate();
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
            if(_currState != null) _currState.OnFrameFixedUpdate();
        }

        #endregion

        #region virtual functions

        public virtual void Initialize(Vector2 targetPoint, int familyID, int photonID, float initVelocity,WeaponSkinsType weaponSkinType, WeaponRariryType weaponRarType, int weaponLevel, bool critical, bool botOwner = false)
        {
            InitializeBaseBehaviour(familyID, photonID, botOwner);
            _weaponSkinTypeBelong = weaponSkinType;
            _weaponRarTypeBelong = weaponRarType;
            _weaponLevelBelong = weaponLevel;
            _isCriticalDmg = critical;
            // A bot's projectile is not meant to be networked, so its PhotonView is removed and
            // the Init RPC below is skipped.
            if(botOwner) Destroy(GetComponent<PhotonView>());

            if(!LevelManager.Instance.IsSingleModeGameMode)
            {
                // In multiplayer the near-zero mass means hits pass almost no momentum to the
                // bodies they strike.
                RigBody2D.mass = 0.001f;
            }

            // Aim direction runs from the current position to the target; for example, (0,0) to
            // (3,4) gives distance 5 and normDir (0.6, 0.8). The target must differ from the
            // position, because a distance of 0 makes normDir NaN.
            Vector2 dir = (targetPoint - new Vector2(transform.position.x, transform.position.y));
            float distance = dir.magnitude;

            Vector2 normDir = dir/distance;

            var flying = new Flying(this, normDir, initVelocity);
            var onObsHit = new OnObstacleHit(this);
            var onTaggedHit = new OnExplodingByHit(this);

            // Flying can go to either hit state, OnObstacleHit can return to Flying or explode,
            // and OnExplodingByHit gets no next states.
            flying.AvailableStates = new ABaseBehaviour[] { onObsHit,  onTaggedHit };
            onObsHit.AvailableStates = new ABaseBehaviour[] { flying, onTaggedHit };
            onTaggedHit.AvailableStates = null;

            _currState = flying;
            _currState.Enable();

            // Only the owner enables the collider, so hits are detected on one client and then
            // mirrored to the others.
            if(photonView.isMine)
            {
                Coll2D.enabled = true;
                // Remote copies get only position, target, family, photon ID and speed. They fill
                // in default skin, rarity, level 1 and no critical.
                if(!botOwner)
                    photonView.RPC("PunRPCCall_BaseAmmo_Init", PhotonTargets.Others,
                        transform.position, targetPoint, _kickBackForce, familyID, photonID, initVelocity);
            }

            var bots = LevelManager.Instance.Game.BotPlayers;
            foreach(Pack botItem in bots)
            {
                // Each bot entry is a Pack whose Parameters array holds the player at index 1.
                ABasePlayer bot = (ABasePlayer) ((object[]) botItem.Parameters)[1];
                // Dead players are skipped. Live players in the projectile's own family are
                // excluded from collision, so a shot cannot hit its own side.
                if(bot != null && !(bot.CurrentState_AUX is BasicBehaviour.Death))
                {
                    if(bot.FamilyID == FamilyID)
                    {
                        Physics2D.IgnoreCollision(Coll2D, bot.Coll2D);
                    }
                }
            }

            var rpcs = LevelManager.Instance.Game.RpcPlayers;
            foreach(ABasePlayer player in rpcs)
            {
                if(player != null && !(player.CurrentState_AUX is BasicBehaviour.Death))
                {
                    if(player.FamilyID == FamilyID)
                    {
                        Physics2D.IgnoreCollision(Coll2D, player.Coll2D);
                    }
                }
            }

            ABasePlayer myPlayer = LevelManager.Instance.Game.MyWarrion;
            if(myPlayer != null && !(myPlayer.CurrentState_AUX is BasicBehaviour.Death))
            {
                if(myPlayer.FamilyID == FamilyID)
                {
                    Physics2D.IgnoreCollision(Coll2D, myPlayer.Coll2D);
                }
            }

            // Marks the projectile as ready, which lets the explode RPC act on it.
            FLAG_initDone = true;

        }

        #endregion

        #region implementation of ADynamicObject

        protected internal override void OnHit(ATypedObject obj)
        {
            // Requires Initialize to have run first; before that, _currState is null.
            _currState.OnSomethingHit(obj);
        }

        protected internal override void OnWipe()
        {
            
        }

        /// <summary>
        /// The owner only forwards this explosion to other clients. Family ID 0 tells the receivers
        /// to use the DirectExplodeMe overload that takes no ID.
        /// </summary>
        protected internal override void OnExplode()
        {
            if(photonView != null && photonView.isMine)
            {
                photonView.RPC("PunRPCCall_BaseAmmo_OnExplode", PhotonTargets.Others, transform.position, 0);
            }
        }

        /// <summary>
        /// The owner forwards the family ID to other clients and then lets the current state handle
        /// the explosion locally.
        /// </summary>
        protected internal override void OnExplode(int hittedByFamID)
        {
            if(photonView != null && photonView.isMine)
            {
                photonView.RPC("PunRPCCall_BaseAmmo_OnExplode", PhotonTargets.Others, transform.position, hittedByFamID);
            }

            _currState.OnExplode(hittedByFamID);
        }

        #endregion

        protected virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
        {
            
        }

        #region RPC calls

        [PunRPC]
        public void PunRPCCall_BaseAmmo_Init(Vector3 position, Vector2 targetPoint, float kickBackForce, int familyID, int photonID, float bulletInitVel)
        {
            // The position must be set before Initialize, because the flight direction is computed
            // from transform.position.
            transform.position = position;
            // Removes this remote copy's collider; Initialize does not enable collision here
            // because the copy is not the owner's.
            Destroy(Coll2D);
            Initialize(targetPoint, familyID, photonID, bulletInitVel, WeaponSkinsType.None, WeaponRariryType.Simply, 1, false);

            //Say to owner of gun that this bullet has shooted
            LevelManager.Instance.RpcWarrior_SimulateShoot(photonID, this.KickBackForce);
        }

        [PunRPC]
        public void PunRPCCall_BaseAmmo_OnExplode(Vector3 currentPos, int hittedByFamID)
        {
            // Explosion messages that arrive before this copy is initialized are dropped.
            if(!FLAG_initDone) return;
            transform.position = currentPos;
            // 0 is the code sent by the parameterless OnExplode; any other value is the family
            // that caused the hit.
            if(hittedByFamID == 0)
            {
                DirectExplodeMe();
            }
            else
            {
                DirectExplodeMe(hittedByFamID);
            }
        }

        #endregion
    }
}
