// Stand-in for the DragonBones runtime: the factory that loads armature data and builds armatures as GameObjects that draw nothing.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace DragonBones
{
    public class UnityFactory
    {
        private static readonly UnityFactory _factory = new UnityFactory();
        private readonly Dictionary<string, ArmatureData> _armatures = new Dictionary<string, ArmatureData>();

        public static UnityFactory factory { get { return _factory; } }

        /// <summary>
        /// Reads a DragonBones JSON file (a path to the file, or a Resources path under
        /// &lt;app dir&gt;/Resources/ without ".json"): every "armature" with its "slot" names (each placed at
        /// its "parent" bone's setup position, bone "transform" x/y summed up the chain) and each
        /// "animation" with "duration" (frames at "frameRate", default 24), "playTimes" (default 1)
        /// and "fadeInTime". Used by the host or a test, as scene data would in the engine.
        /// </summary>
        public void LoadDragonBonesData(string dragonBonesJSONPath)
        {
            string path = dragonBonesJSONPath;
            if (!File.Exists(path))
                path = Path.Combine(AppContext.BaseDirectory, "Resources", dragonBonesJSONPath + ".json");
            JObject root = JObject.Parse(File.ReadAllText(path));
            float rootFrameRate = root.Value<float?>("frameRate") ?? 24f;
            foreach (JObject armature in root["armature"] ?? new JArray())
            {
                ArmatureData data = new ArmatureData { name = armature.Value<string>("name") };
                float frameRate = armature.Value<float?>("frameRate") ?? rootFrameRate;
                // Bone positions of the setup pose (rotation and scale are not applied), y up, 100 pixels a unit.
                Dictionary<string, JObject> bones = new Dictionary<string, JObject>();
                foreach (JObject bone in armature["bone"] ?? new JArray())
                    bones[bone.Value<string>("name")] = bone;
                foreach (JObject slot in armature["slot"] ?? new JArray())
                {
                    data.slotNames.Add(slot.Value<string>("name"));
                    Vector3 position = Vector3.zero;
                    JObject b;
                    for (string name = slot.Value<string>("parent"); name != null && bones.TryGetValue(name, out b); name = b.Value<string>("parent"))
                        position += new Vector3(b["transform"]?.Value<float?>("x") ?? 0f, -(b["transform"]?.Value<float?>("y") ?? 0f), 0f) * 0.01f;
                    data.slotPositions[slot.Value<string>("name")] = position;
                }
                foreach (JObject anim in armature["animation"] ?? new JArray())
                {
                    data.animations.Add(new AnimationData
                    {
                        name = anim.Value<string>("name"),
                        duration = (anim.Value<float?>("duration") ?? 0f) / (frameRate > 0f ? frameRate : 24f),
                        playTimes = anim.Value<int?>("playTimes") ?? 1,
                        fadeInTime = anim.Value<float?>("fadeInTime") ?? 0f
                    });
                }
                _armatures[data.name] = data;
            }
        }

        /// <summary>
        /// A new GameObject named after the armature, with a UnityArmatureComponent holding it. An
        /// armature with no loaded data is built empty: any slot and any animation name is accepted.
        /// </summary>
        public Armature BuildArmature(string armatureName, string dragonBonesName = null, string skinName = null, string textureAtlasName = null)
        {
            ArmatureData data;
            _armatures.TryGetValue(armatureName, out data);
            GameObject go = new GameObject(armatureName);
            UnityArmatureComponent component = go.AddComponent<UnityArmatureComponent>();
            component.Build(armatureName, data);
            return component.armature;
        }
    }
}
