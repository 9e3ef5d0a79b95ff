using GameplayCore.BaseModels.GameObj;
using GameplayCore.BaseModels.JetPack;
using UnityEngine;

namespace GameplayCore.SpecificModels.JetPack
{
    /// <summary>
    /// Jet pack with only the base behaviour of AJetPack.
    /// </summary>
    class SimpleJetPack : AJetPack
    {
    }
}
