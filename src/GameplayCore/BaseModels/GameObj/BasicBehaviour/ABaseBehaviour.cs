/*
 * Defines the hit state machine of ADynamicObject: Idle waits, Hitted applies damage, Exploding
 * spawns the blast and moves to Wiping, and Wiping removes the object. Data passes between states
 * in a Pack whose Parameters is an object array read by position. Hitted expects the hitting
 * object and a boxed float force, Exploding an int family ID, and Wiping a bool. Only Idle and
 * Hitted override the hit, explode and wipe entry points. Exploding and Wiping keep the empty
 * defaults, so once an object starts exploding, further hits and requests have no effect.
 */
using eSavca.Observer;
using eSavca.StateMachine;
using System;
using Object = UnityEngine.Object;
using GameplayCore.BaseModels.Warrior;
using GameplayCore.BaseModels.GameObj.Interfaces;
using GameplayCore.BaseModels.Ammunition;
using UnityEngine;
using eSavca.Utils.Singletons;
using eSavca.Reference;
using eSavca.Utils.ResourceHelper;

namespace GameplayCore.BaseModels.GameObj.BasicBehaviour
{
    /// <summary>
    /// Need to inherit this class from not MonoBehaviour
    /// </summary>
    public abstract class ABaseBehaviour : ABaseState<ADynamicObject, ABaseBehaviour, IBaseBehaviour>, IBaseBehaviour
    {
        public ABaseBehaviour(ADynamicObject item) : base(item)
        {

        }

        public virtual void OnHitDetected(ATypedObject obj, float hitForce)
        {

        }

        public virtual void OnHitDetected(ATypedObject obj)
        {
            // The literal 0 is converted to float before boxing, which matches the float cast in
            // Hitted.Enabled.
            OnHitDetected(obj, 0);
        }

        public virtual void DoWipe(bool ignoreDerived = false)
        {

        }

        public virtual void DoExplode()
        {

        }

        public virtual void DoExplode(int hittedByFamID)
        {

        }
    }

    internal class Idle : ABaseBehaviour
    {
        public Idle(ADynamicObject item) : base(item)
        {

        }

        #region Implementation of ABaseState

        public override void Disabled()
        {
            
        }

        public override void Enabled()
        {
            
        }

        public override void Enabled(Pack data)
        {

        }

        #endregion

        public override void OnHitDetected(ATypedObject obj, float hitForce)
        {
            // The hitting object goes first and the force second; Hitted.Enabled reads them in
            // this order.
            GotoState<Hitted>(new Pack { Parameters = new object[] { obj, hitForce } });
        }
        public override void DoWipe(bool ignoreDerived = false)
        {
            GotoState<Wiping>(new Pack { Parameters = new object[] { ignoreDerived } });
        }

        public override void DoExplode()
        {
            GotoState<Exploding>();
        }

        public override void DoExplode(int hittedByFamID)
        {
            GotoState<Exploding>(new Pack { Parameters = new object[] { hittedByFamID } });
        }
    }

    internal class Hitted : ABaseBehaviour
    {
        readonly Ref<float> _refArmor;
        readonly Ref<float> _refHealth;

        public Hitted(ADynamicObject item, Ref<float> armorReference, Ref<float> healtReference) : base(item)
        {
            _refArmor = armorReference;
            _refHealth = healtReference;
        }

        #region Implementation of ABaseState

        public override void Disabled()
        {

        }

        public override void Enabled()
        {

        }

        public override void Enabled(Pack data)
        {
            var hittingObj = (ATypedObject)(((object[])data.Parameters)[0]);
            float hitForceData = (float)(((object[])data.Parameters)[1]);
            
            // A hit from the same family causes no damage and no OnHit; the state returns to the
            // previous one.
            if(hittingObj.FamilyID != StateOwner.FamilyID)
            {
                // Ammo fired by a bot does not subtract armor or health here and does not trigger
                // the explosion check below.
                bool isBotAmo = hittingObj is ABaseAmmo ? ((ABaseAmmo)hittingObj).IsBotObject : false;
                /*===========RPC_CALL==========*/
                if(StateOwner.photonView != null && StateOwner.photonView.isMine && ! StateOwner.IsBotObject && ! isBotAmo && ! StateOwner.Undestructible)
                {
                    // Damage is applied only on the client that owns this object, and not to bots
                    // or undestructible objects; other clients just run OnHit. Example: armor 5,
                    // health 20 and force 12 give health 13 and armor 0.
                    _refArmor.Value -= hitForceData;                        
                    if (_refArmor.Value < 0)
                    {
                        // Damage is more than have armor units.
                        //      So it should by dicresed from health
                        _refHealth.Value += _refArmor.Value;
                        _refArmor.Value = 0;
                    }
                }
                
                StateOwner.OnHit(hittingObj);
                
                // Health is checked even when nothing was subtracted above, so health lowered
                // elsewhere, such as by DirectHitRpcGet, triggers the explosion here.
                if(! StateOwner.Undestructible && StateOwner.Health <= 0 && ! isBotAmo)
                {
                    GotoState<Exploding>();
                }
                else
                {
                    // Any exception while returning to the previous state is caught and discarded.
                    try
                    {
                        GotoState((ABaseBehaviour)StateOwner.PreviousState);
                    }
                    catch (System.Exception) { }
                }
            }
            else
            {
                GotoState((ABaseBehaviour)StateOwner.PreviousState);
            }                
        }

        public override void DoWipe(bool ignoreDerived = false)
        {
            GotoState<Wiping>(new Pack { Parameters = new object[] { ignoreDerived } });
        }

        public override void DoExplode()
        {
            GotoState<Exploding>();
        }

        public override void DoExplode(int hittedByFamID)
        {
            GotoState<Exploding>(new Pack { Parameters = new object[] { hittedByFamID } });
        }

        #endregion
    }

    internal class Exploding : ABaseBehaviour
    {
        readonly string _pathExplosionPrefab;
        
        public Exploding(ADynamicObject item, ExplosionType typeExplosionEffect) : base(item)
        {
            // The prefab path is looked up once, when the state is built, from
            // Settings.ExplosionsPaths by the owner's explosion type.
            _pathExplosionPrefab = Settings.ExplosionsPaths[typeExplosionEffect];
        }

        #region Implementation of ABaseState

        public override void Disabled()
        {
            
        }

        public override void Enabled()
        {
            // The blast runs before OnExplode, and Wiping follows without a Pack, so it takes the
            // normal OnWipe path.
            ACTION_EXPLOSION();

            StateOwner.OnExplode();
            GotoState<Wiping>();
        }

        public override void Enabled(Pack data)
        {
            ACTION_EXPLOSION();

            // The first Pack slot must hold an int family ID, as sent by DoExplode(int).
            StateOwner.OnExplode((int)(((object[])data.Parameters)[0]));
            GotoState<Wiping>();
        }

        #endregion

        void ACTION_EXPLOSION()
        {
            // Explosive. Damage all areas

            GameObject explosion = SingletonObject<ResourceFactory>.Instance.LoadResource<GameObject>(_pathExplosionPrefab, ResourceType.PhotonResource).MilledResource;

            GameObject particle = Object.Instantiate(explosion);
            particle.transform.position = StateOwner.transform.position;
            Object.Destroy(particle, 3f);

            // Area damage happens only when the explosion prefab carries an Effector2D; that
            // component is removed after 0.1 s, while the particle object lasts 3 s.
            var reatePointEffect = particle.GetComponent<Effector2D>();
            if (reatePointEffect != null)
            {
                Collider2D[] players = Physics2D.OverlapCircleAll(particle.transform.position, StateOwner.WaveRadius, LayerMask.GetMask("PLAYER"));
                var sourceHitForce = StateOwner.HitForce;
                for (int i = 0; i < players.Length; i++)
                {
                    var player = players[i].GetComponent<ABasePlayer>();
                    // Players of the owner's own family are skipped.
                    if (player != null && (player.FamilyID != StateOwner.FamilyID))
                    {
                        var distance = Vector3.Distance(player.transform.position, particle.transform.position);
                        // Falloff is linear. HitForce 100, WaveHitForce 50, WaveRadius 4 and a
                        // player 2 away give Lerp(50, 0, 0.5) = 25, then 100 × 25 × 0.01 = 25.
                        // Mathf.Lerp clamps, so a player whose centre lies beyond the radius gets
                        // 0.
                        var impactDistance = Mathf.Lerp(StateOwner.WaveHitForce, 0, distance / StateOwner.WaveRadius);
                        var impactForce = (sourceHitForce * impactDistance) * 0.01f;
                        // The owner's HitForce is overwritten with each player's floored share
                        // before OnHit, which is how the value reaches that player; sourceHitForce
                        // keeps the original for later players.
                        StateOwner.HitForce = Mathf.FloorToInt(impactForce);
                        
                        player.OnHit(StateOwner);
                    }
                }

                Object.Destroy(reatePointEffect, 0.1f);
            }                
        }
    }

    internal class Wiping : ABaseBehaviour
    {
        public Wiping(ADynamicObject item) : base(item)
        {
            
        }

        #region Implementation of ABaseState

        public override void Disabled()
        {
            
        }

        public override void Enabled()
        {                
            OnEnableState(false);
        }

        public override void Enabled(Pack data)
        {
            var ignoreDerived = (bool)(((object[])data.Parameters)[0]);
            OnEnableState(ignoreDerived);
        }

        #endregion

        private void OnEnableState(bool ignoreDerived)
        {
            // A normal wipe runs OnWipe; a player owner stops here and is not destroyed by this
            // state.
            if (!ignoreDerived)
            {
                StateOwner.OnWipe();

                if (StateOwner is ABasePlayer)
                {
                    return;
                }
            }
            else
            {
                // A direct wipe skips OnWipe, calls the bot or non-bot direct hook instead, and
                // then goes on to the destruction checks.
                if (StateOwner.IsBotObject)
                {
                    StateOwner.OnDirectBotWipe();
                }
                else
                {
                    StateOwner.OnDirectWipe();
                }
            }

            // The owning client removes the networked object for everyone; a bot object is also
            // destroyed locally, whether owned or not.
            if (StateOwner.photonView != null && StateOwner.photonView.isMine)
            {
                PhotonNetwork.Destroy(StateOwner.gameObject);
            }

            if (StateOwner.IsBotObject)
            {
                UnityEngine.Object.Destroy(StateOwner.gameObject);
            }
        }
    }
}
