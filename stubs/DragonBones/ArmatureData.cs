// Stand-in for the DragonBones runtime: the armature data read from a DragonBones JSON file (armature names, slot names and setup positions, animation lengths and play times).
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    internal class ArmatureData
    {
        public string name;
        public readonly List<string> slotNames = new List<string>();
        /// <summary>Where each slot sits in the setup pose: its bone's position in the armature.</summary>
        public readonly Dictionary<string, Vector3> slotPositions = new Dictionary<string, Vector3>();
        public readonly List<AnimationData> animations = new List<AnimationData>();

        public AnimationData GetAnimation(string animationName)
        {
            return animations.Find(a => a.name == animationName);
        }
    }

    internal class AnimationData
    {
        /// <summary>Length of an animation that no data describes.</summary>
        public const float DefaultDuration = 0.5f;

        public string name;
        public float duration = DefaultDuration;
        /// <summary>0 loops forever.</summary>
        public int playTimes;
        public float fadeInTime;

        /// <summary>An animation that no data describes: 0.5 s, looping, no fade.</summary>
        public static AnimationData Default(string name)
        {
            return new AnimationData { name = name };
        }
    }
}
