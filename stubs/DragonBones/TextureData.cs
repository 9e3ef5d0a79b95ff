// Stand-in for the DragonBones runtime: the base of texture data (the game's UnityTextureData extends it).
namespace DragonBones
{
    public abstract class TextureData
    {
        protected TextureData() { }
    }
}
