// Stand-in for the Unity engine: ScriptableObject data assets.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }
}
