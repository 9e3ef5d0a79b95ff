/*
 * Base for a player's behaviour states. By default each fixed step it sends the rigidbody's
 * velocity over RPC when the local human player's velocity has changed. Wipe and neutral RPCs move
 * to Death or Neutral; the other RPC hooks are empty and left to subclasses.
 */
using eSavca.Observer;
using eSavca.StateMachine;
using eSavca.Utils.Singletons;
using Photon;
using UnityEngine;

namespace GameplayCore.BaseModels.Warrior.BasicBehaviour
{
    public abstract class ABaseBehaviour : ABaseState<ABasePlayer, ABaseBehaviour, IBaseBehaviour>, IBaseBehaviour
    {
        /// <summary>
        /// Velocity last sent; a new RPC goes out only when the current velocity differs.
        /// </summary>
        private Vector2 _rpc_remVelocity = Vector2.zero;

        public ABaseBehaviour(ABasePlayer item) : base(item)
        {
        }

        public virtual bool IsNeutralState
        {
            get
            {
                return false;
            }
        }

        public virtual void OnFrameUpdate(float inputHorizontalValue, float inputVerticalValue)
        {
        }

        public virtual void OnFixedUpdate(float inputHorizontalValue, float inputVerticalValue)
        {
            // Bots and remote copies never send; overrides that skip this base call also stop the
            // sync.
            if (!StateOwner.IsBotObject && StateOwner.photonView.isMine && _rpc_remVelocity != StateOwner.RigBody2D.velocity)
            {
                _rpc_remVelocity = StateOwner.RigBody2D.velocity;
                SyncRigRPC();
            }
        }

        public virtual void RPC_Wipe(int killerPhotonID, WeaponSkinsType weaponType, WeaponRariryType weaponRar, int weaponLevel)
        {
            // Packs killer ID, weapon skin, rarity and level in that order; Death reads elements 0
            // and 1 by position.
            GotoState<Death>(new Pack() { Parameters = new object[] { killerPhotonID, weaponType, weaponRar, weaponLevel } });
        }
        public virtual void RPC_Fly() { }
        public virtual void RPC_Idle() { }
        public virtual void RPC_Run() { }
        public virtual void RPC_Jump() { }
        public virtual void RPC_Neutral() { GotoState<Neutral>(); }
        public virtual void RPC_AnimSpeedSet(float animSpeed) { }

        public virtual void Editor_OnDrawGizmos()
        {
            Settings.GizmoShow(StateOwner.transform.position, this.GetType().Name);
        }

        /// <summary>
        /// Also refreshes the stored velocity, so an explicit sync is not sent again on the next
        /// fixed step unless velocity changes.
        /// </summary>
        protected void SyncRigRPC()
        {
            StateOwner.RPC_SyncRigBody2D();
            _rpc_remVelocity = StateOwner.RigBody2D.velocity;
        }
    }
}
