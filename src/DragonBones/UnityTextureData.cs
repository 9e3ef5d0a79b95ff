/*
 * Unity-specific texture data that adds nothing beyond its TextureData base.
 */
using UnityEngine;

namespace DragonBones
{
    public class UnityTextureData : TextureData
    {
        public UnityTextureData() : base()
        {
        }
    }

}
