// Stand-in for the DragonBones runtime: animation events and their listener delegate.
namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class EventObject
    {
        public const string FADE_IN_COMPLETE = "fadeInComplete";
        public const string FADE_OUT_COMPLETE = "fadeOutComplete";
        public const string LOOP_COMPLETE = "loopComplete";

        internal string type;
        public Armature armature;
        public AnimationState animationState;
    }
}
