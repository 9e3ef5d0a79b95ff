using UnityEngine;

namespace Game.Tests.Tools
{
    internal static class ToolsScene
    {
        /// <summary>Adds the component to a new inactive object, fills its fields, then activates it as a scene load would.</summary>
        public static T Make<T>(params object[] fieldsAndValues) where T : Component
        {
            GameObject go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            T c = go.AddComponent<T>();
            for (int i = 0; i < fieldsAndValues.Length; i += 2)
                Start.LoadingScene.SetField(c, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
            go.SetActive(true);
            return c;
        }
    }
}
