using GameplayCore.BaseModels.GameObj;
using UnityEngine;

namespace GameplayCore.SpecificModels.Other
{
    /// <summary>
    /// Ground surface; IsMoving is a flag left for other code to read.
    /// </summary>
    class GroundObject : ATypedObject
    {
        public override int FamilyID => (int)FamilyType.Object_Ground;
        public bool IsMoving = false;
    }
}
