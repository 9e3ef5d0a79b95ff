using GameplayCore.BaseModels.GameObj;
using UnityEngine;

namespace GameplayCore.SpecificModels.Other
{
    /// <summary>
    /// Reports the bullet-wipe family so other code can treat this wall as one.
    /// </summary>
    class DeathWall : ATypedObject
    {
        public override int FamilyID => (int)FamilyType.Object_BulletWipe;
    }
}
