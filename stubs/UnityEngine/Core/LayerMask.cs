// Stand-in for the Unity engine: LayerMask (layer names get numbers as they are first asked for).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (string n in layerNames)
            {
                if (string.IsNullOrEmpty(n)) continue;
                if (!names.Contains(n) && names.Count < 32) names.Add(n);
                int l = names.IndexOf(n);
                if (l >= 0) m |= 1 << l;
            }
            return m;
        }
    }
}
