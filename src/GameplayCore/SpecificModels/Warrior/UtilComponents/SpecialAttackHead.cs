/*
 * Exposes the inspector-assigned ATypedObject through ILinkerTypedObject, so code that finds this
 * component can reach the typed object it is linked to.
 */
using UnityEngine;
using GameplayCore.BaseModels.GameObj;
using GameplayCore.BaseModels.Warrior;

namespace GameplayCore.SpecificModels.Warrior.UtilComponents
{
    public class SpecialAttackHead : MonoBehaviour, ILinkerTypedObject
    {
        [SerializeField]
        private ATypedObject _parentTypedObj;

        public ATypedObject LinkedTypedObj
        {
            get { return _parentTypedObj; }
        }
    }
}
