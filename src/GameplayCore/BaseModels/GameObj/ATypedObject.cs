/*
 * Base for typed game objects. It holds the family ID that hit handling compares to tell own side
 * from others. Its Unity message handlers are empty virtuals, so derived classes can override them
 * and chain to base.
 */
using UnityEngine;

namespace GameplayCore.BaseModels.GameObj
{
    public abstract class ATypedObject : Photon.MonoBehaviour
    {
        #region Fields & Props for BaseObj

        /// <summary>
        /// Set by subclasses; ADynamicObject assigns it in InitializeBaseBehaviour, and RpcGhost
        /// exposes a setter for it.
        /// </summary>
        protected int _familyId;
        public virtual int FamilyID { get { return _familyId; } }        
        
        #endregion

        #region Implements for MonoBehaviour and MonoBehaviourPunCallbacks

        protected virtual void Awake()
        {
            
        }

        protected virtual void Start()
        {
            
        }
        
        protected virtual void Update()
        {
            
        }

        protected virtual void LateUpdate()
        {
            
        }

        protected virtual void FixedUpdate()
        {
            
        }

        protected virtual void OnTriggerEnter2D(Collider2D coll)
        {
            
        }

        protected virtual void OnCollisionEnter2D(Collision2D coll)
        {
            
        }

        protected virtual void OnEnable()
        {
            
        }

        protected virtual void OnDisable()
        {
            
        }

        protected virtual void OnDestroy()
        {
            
        }

        protected virtual void OnDrawGizmos()
        {
            
        }

        #endregion

    }
}
