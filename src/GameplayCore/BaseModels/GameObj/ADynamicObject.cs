/*
 * Gives networked game objects that can take damage their armor, health, hit force and blast
 * settings, and routes hits through a state machine of Idle, Hitted, Exploding and Wiping
 * behaviours. A subclass calls InitializeBaseBehaviour to set its family, Photon ID and bot flag
 * and to build that machine. Until then CurrentState is null, so OnImpact ignores contacts and the
 * Direct* calls that dereference it would throw. Unity collision and trigger messages go through
 * OnImpact, which finds the other object's typed component and hands the hit to the current state.
 * DirectHit instead subtracts damage straight from the fields, records who dealt it and starts the
 * explosion on death. Subclasses react through the abstract OnHit, OnExplode and OnWipe hooks.
 */
using System.Collections.Generic;
using System.Linq;
using eSavca.Observer;
using eSavca.Reference;
using eSavca.StateMachine;
using eSavca.Utils.Singletons;
using GameplayCore.BaseModels.GameObj.BasicBehaviour;
using GameplayCore.BaseModels.GameObj.Interfaces;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.UI.DamageView;
using UnityEngine;

namespace GameplayCore.BaseModels.GameObj
{
    public abstract class ADynamicObject : ATypedObject, IStateObject<IBaseBehaviour>
    {
        #region Fields & Props for BaseObj

        private int _photonId;
        public int MyPhotonID { get { return _photonId; } }

        private bool _bot;
        public bool IsBotObject { get { return _bot; } }        
                
        /// <summary>
        /// DirectHit and Hitted subtract damage here first and move only the overflow into _healt,
        /// so armor is back at zero rather than negative after a hit that exceeds it.
        /// </summary>
        [Tooltip("The armor of the object.\nOnce, this object collide other object, the armor value will dicrease by HitForce of collided object")]
        [SerializeField]
        private float _armor;
        public float Armor
        {
            get { return _armor; }
            set { _armor = value; }
        }

        [Tooltip("The health of the object.\nOnce, the armor is up to zero, this parameter will be used next till death")]
        [SerializeField]
        private float _healt;
        public float Health
        {
            get { return _healt; }
            set { _healt = value; }
        }

        [Tooltip("For undestructible items, armor value will not be taken into consideration")]
        [SerializeField]
        private bool _undestructible;
        public bool Undestructible
        {
            get { return _undestructible; }
            set { _undestructible = value; }
        }

        [Tooltip("The damage power of this object.\nOnce this object collides another object, it should affect his Armor by own HitForce value")]
        [SerializeField]
        private float _hitForce;
        public float HitForce
        {
            get { return _hitForce; }
            set { _hitForce = value; }
        }

        /// <summary>
        /// Exploding reads this as a percentage of HitForce at the blast centre, falling linearly
        /// to zero at WaveRadius.
        /// </summary>
        [Tooltip("The PERCENT damage power from initial HITFORCE OF THE SOURCE.\nOnce this object collides another object, the explosing wave will damage all it touches")]
        [SerializeField]
        private float _waveHitForce;
        public float WaveHitForce { get { return _waveHitForce; } }

        [Tooltip("Describe the circle with this radius of wave damage")]
        [SerializeField]
        private float _waveRadius;
        public float WaveRadius { get { return _waveRadius; } }

        [Tooltip("Effect of explosion type")]
        [SerializeField]
        private ExplosionType _explodingType;

        private Collider2D _coll2D;
        /// <summary>
        /// Looks on this object first, then on its children in order, and caches the first
        /// Collider2D found; if none exists, the search repeats on every access.
        /// </summary>
        public Collider2D Coll2D {
            get {
                if (_coll2D == null) {
                    _coll2D = GetComponent<Collider2D>();
                }

                if (_coll2D == null) {
                    // Enumerating a Transform yields only its direct children, so grandchildren
                    // are not searched.
                    var objChildern = transform.Cast<Transform>().Select(child => child.gameObject).ToList();
                    foreach (var child in objChildern)
                    {
                        _coll2D = child.GetComponent<Collider2D>();
                        if (_coll2D != null)
                        {
                            return _coll2D;
                        }
                    }
                }
                return _coll2D;
            }
        }

        private Rigidbody2D _rigidBody2D;
        public Rigidbody2D RigBody2D {
            get {
                if (_rigidBody2D == null) { _rigidBody2D = GetComponent<Rigidbody2D>(); }
                return _rigidBody2D;
            }
        }

        #endregion

        /// <summary>
        /// Set only by a lethal DirectHit: MyKiller is the family of the final blow,
        /// MyKillerAssistance the family with the largest total damage, and the weapon fields
        /// describe the final blow's weapon; until then they keep -1, -1 and level 1.
        /// </summary>
        protected WeaponSkinsType MyKillerWeaponSkinType;
        protected WeaponRariryType MyKillerWeaponRarType;
        /// <summary>
        /// Sums damage per attacker family across all DirectHit calls on this object; this class
        /// does not clear it.
        /// </summary>
        Dictionary<int, float> _damageStatistic = new Dictionary<int, float>();
        protected int MyKiller = -1, MyKillerAssistance = -1, MyKillerWeaponLevel = 1;

        protected internal abstract void OnHit(ATypedObject obj);

        protected internal abstract void OnExplode();

        protected internal abstract void OnExplode(int hittedByFamID);

        protected internal abstract void OnWipe();

        #region Implements for MonoBehaviour and MonoBehaviourPunCallbacks

        /// <summary>
        /// The current behaviour of this object.
        /// </summary>
        public IBaseBehaviour CurrentState { get; set; }

        /// <summary>
        /// The previous behaviour of this object.
        /// Using for example: When character is died he may reserection by the antidote
        /// </summary>
        public IBaseBehaviour PreviousState { get; set; }

        protected internal virtual void OnDirectBotWipe()
        {
                                     
        }

        protected internal virtual void OnDirectWipe()
        {
            
        }

        /// <summary> Direct call from conceretly BotAmmo from SetupDamage(_hitForce)</summary>
        /// <param name="damageValue">value of damage</param>
        /// <returns>true, if this object not destory after this hit, instead - false </returns>
        public bool DirectHit(int damageByFamilyID, float damageValue, WeaponSkinsType weaponSkinType, WeaponRariryType weaponRarType, int weaponLevel, bool isCriticalDamaged = false)
        {            
            // A dead object records nothing more and reports false.
            if(_healt <= 0)
            {
                return false;
            }

            // Damage numbers appear only on the client whose Photon player ID equals the attacking
            // family ID, and only when the target is a player.
            if((PhotonNetwork.player.ID == damageByFamilyID))
            {
                ABasePlayer playerObj = this as ABasePlayer;
                if (playerObj != null)
                {
                    SingletonMonoBehaviour<UIDamageManager>.Instance.ShowDamage(damageValue, playerObj.CenterObj.transform.position, isCriticalDamaged);
                }
            }

            if (_damageStatistic.ContainsKey(damageByFamilyID))
            {
                _damageStatistic[damageByFamilyID] += damageValue;
            }
            else
            {
                _damageStatistic.Add(damageByFamilyID, damageValue);
            }

            // Example: armor 10, health 50 and damage 25 leave armor at -15, so health drops by 15
            // to 35 and armor is reset to 0.
            _armor -= damageValue;
            if (_armor < 0)
            {
                // Damage is more than have armor units.
                //      So it should by dicresed from health
                _healt += _armor;
                _armor = 0;
            }
            if (_healt <= 0)
            {                
                // Damage is more than have health units.
                //      Player died.
                //      It should be Explode action
                // DEAD OR ALIVE

                var maxValue = _damageStatistic[damageByFamilyID];
                // The scan starts from the attacker's own total, and >= lets a later key with an
                // equal total replace it, so ties depend on dictionary order. Example: totals {3:
                // 40, 7: 60} with attacker 3 give assistance 7.
                var maxKey = damageByFamilyID;
                foreach (var key in _damageStatistic.Keys)
                {
                    if (_damageStatistic[key] >= maxValue)
                    {
                        maxKey = key;
                        maxValue = _damageStatistic[key];
                    }
                }

                MyKiller = damageByFamilyID;
                MyKillerAssistance = maxKey;


                MyKillerWeaponSkinType = weaponSkinType;
                MyKillerWeaponRarType = weaponRarType;
                MyKillerWeaponLevel = weaponLevel;


                // Lethal hits go straight to the state's DoExplode; true here means this call
                // killed the object.
                DirectExplodeMe();
                return true;
            }
            else
            {
                // Surviving hits call OnHit(null) only for non-bot objects.
                if (!IsBotObject)
                {
                    OnHit(null);
                }
            }
            return false;
        }

        /// <summary>
        /// Overwrites armor and health with the given values and fires OnHit(null) without checking
        /// for death or going through the state machine.
        /// </summary>
        public void DirectHitRpcGet(float newArmor, float newHealth)
        {
            _armor = newArmor;
            _healt = newHealth;
            OnHit(null);
        }

        /// <summary>
        /// These three calls forward to the current state. Only Idle and Hitted act on them; in
        /// Exploding or Wiping they do nothing.
        /// </summary>
        public void DirectWipeMe(bool ignoreDerived)
        {
            CurrentState.DoWipe(ignoreDerived);
        }

        public void DirectExplodeMe()
        {
            CurrentState.DoExplode();
        }
        
        public void DirectExplodeMe(int hittedByFamID)
        {
            CurrentState.DoExplode(hittedByFamID);
        }

        protected override void OnTriggerEnter2D(Collider2D coll)
        {
            base.OnTriggerEnter2D(coll);
            // Bot objects react to solid collisions but not to trigger overlaps.
            if (IsBotObject)
            {
                return;
            }
            OnImpact(coll.gameObject, true);            
        }

        protected override void OnCollisionEnter2D(Collision2D coll)
        {
            base.OnCollisionEnter2D(coll);
            OnImpact(coll.gameObject);            
        }

        /// <summary>
        /// If the other object has no ATypedObject of its own, its ILinkerTypedObject supplies the
        /// typed object it stands for.
        /// </summary>
        private void OnImpact(GameObject impactObj, bool triggerImpact = false)
        {
            var linkedTypedObj = impactObj.GetComponent<ATypedObject>();
            var dynamicObj = impactObj.GetComponent<ADynamicObject>();
            if (linkedTypedObj == null)
            {
                var linkerHolder = impactObj.GetComponent<ILinkerTypedObject>();
                if (linkerHolder != null)
                {
                    linkedTypedObj = linkerHolder.LinkedTypedObj;
                    dynamicObj = linkerHolder.LinkedTypedObj as ADynamicObject;
                }
            }

            // A player ignores trigger overlaps with ammunition, so only a real collision with
            // ammo goes on to the state machine.
            if (this is ABasePlayer && dynamicObj is GameplayCore.BaseModels.Ammunition.ABaseAmmo && triggerImpact)
            {
                // Это не колизия оружия 
                return;
            }

            if (linkedTypedObj != null && CurrentState != null)
            {
                if (dynamicObj != null)
                {
                    ABasePlayer thisAsHuman = this as ABasePlayer;
                    // A player in neutral mode gets the OnHit reaction but takes no damage,
                    // because the state machine is skipped.
                    if (thisAsHuman != null && thisAsHuman.IsInNeutralMode == true)
                    {
                        OnHit(linkedTypedObj);
                        return;
                    }
                    // Contact between two players is ignored.
                    if (dynamicObj is ABasePlayer && this is ABasePlayer)
                    {
                        return;
                    }

                    // Only dynamic objects carry a HitForce; the current state receives it, and
                    // Idle passes it on to Hitted.
                    CurrentState.OnHitDetected(linkedTypedObj, dynamicObj.HitForce);
                }
                else
                {
                    // Typed objects that are not ADynamicObject produce only the OnHit reaction.
                    OnHit(linkedTypedObj);
                }
            }
        }

        #endregion

        /// <summary>
        /// Must run before any hit, explosion or wipe is handled. Hitted receives Refs over _armor
        /// and _healt, so the damage it applies writes straight into these private fields.
        /// </summary>
        protected void InitializeBaseBehaviour(int familyID, int photonID, bool bot = false)
        {            
            _bot = bot;
            _familyId = familyID;
            _photonId = photonID;

            var idleState = new Idle(this);
            var hittedState = new Hitted(this, new Ref<float>(() => _armor, val => _armor = val), new Ref<float>(() => _healt, val => _healt = val));
            var explodeState = new Exploding(this, _explodingType);
            var wipingState = new Wiping(this);

            // Each AvailableStates array lists the targets given to that state; Exploding lists
            // only Wiping and Wiping lists none, so destruction runs one way.
            idleState.AvailableStates = new ABaseBehaviour[] { hittedState, explodeState, wipingState };
            hittedState.AvailableStates = new ABaseBehaviour[] {explodeState, idleState, wipingState };
            explodeState.AvailableStates = new ABaseBehaviour[] { wipingState };
            wipingState.AvailableStates = null;

            CurrentState = idleState;
            CurrentState.Enable();
        }
    }
}
