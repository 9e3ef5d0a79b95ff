// Stand-in for the maker's library (eSavca): loading assets through the engine's Resources.
using eSavca.Utils.Singletons;

namespace eSavca.Utils.ResourceHelper
{
    public enum ResourceType
    {
        HardDrive,
        Sprite,
        PhotonResource
    }

    /// <summary>A loaded asset (not a copy; callers instantiate it themselves).</summary>
    public class LoadedResource<T> where T : UnityEngine.Object
    {
        public T MilledResource;
    }

    public class ResourceFactory : SingletonObject<ResourceFactory>
    {
        /// <summary>Loads the asset at a Resources path; every resource type loads the same way here.</summary>
        public LoadedResource<T> LoadResource<T>(string path, ResourceType type) where T : UnityEngine.Object
        {
            return new LoadedResource<T> { MilledResource = UnityEngine.Resources.Load<T>(path) };
        }
    }
}
