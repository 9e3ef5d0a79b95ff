/*
 * Base for a shot visual: AGun parents one under the middle barrel end and calls OnShoot once per
 * volley; EmptyFireEffect does nothing.
 */
using UnityEngine;

namespace GameplayCore.BaseModels.Weapon
{
    public abstract class AFireEffectObject : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void Update()
        {
        }

        public virtual void OnShoot()
        {
        }
    }

    public class EmptyFireEffect : AFireEffectObject
    {
        
    }
}
