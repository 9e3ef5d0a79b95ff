using GameplayCore.BaseModels.GameObj;
using UnityEngine;

namespace GameplayCore.SpecificModels.Other
{
    /// <summary>
    /// Reports the blade family for collision handling.
    /// </summary>
    class SpecialObject : ATypedObject
    {
        public override int FamilyID => (int)FamilyType.Object_Blade;//-5;
    }
}
