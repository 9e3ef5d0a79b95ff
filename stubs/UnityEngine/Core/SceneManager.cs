// Stand-in for the Unity engine: scenes, built by the builders that the host registers with EngineLoop.RegisterScene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal int startFrame;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        internal void Complete()
        {
            isDone = true; progress = 1f;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string sceneName;
        public string name { get { return sceneName; } }
    }

    public static class SceneManager
    {
        static string activeName = "";
        static string pendingLoad;
        static readonly List<AsyncOperation> pendingAsync = new List<AsyncOperation>();

        public static Scene GetActiveScene() { return new Scene { sceneName = activeName }; }

        static int IndexOf(string name)
        {
            for (int i = 0; i < EngineLoop.scenes.Count; i++) if (EngineLoop.scenes[i].Key == name) return i;
            return -1;
        }
        static string NameOf(int index)
        {
            return index >= 0 && index < EngineLoop.scenes.Count ? EngineLoop.scenes[index].Key : index.ToString();
        }

        // Inside a frame the load happens at the end of that frame (as in the engine); outside a frame at once.
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// The mode is ignored, so Additive also replaces the current scene, unlike Unity, which
        /// keeps it.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (EngineLoop.inFrame) pendingLoad = sceneName;
            else Load(sceneName);
        }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex)); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// The mode is ignored here too, and progress jumps from 0 to 1 when the load runs at the
        /// end of a later frame.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation { sceneName = sceneName, startFrame = Time.frameCount };
            pendingAsync.Add(op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex)); }

        internal static void EndOfFrame()
        {
            if (pendingLoad != null)
            {
                string n = pendingLoad;
                pendingLoad = null;
                Load(n);
            }
            foreach (AsyncOperation op in pendingAsync.ToArray())
            {
                if (op.startFrame >= Time.frameCount) continue;
                pendingAsync.Remove(op);
                Load(op.sceneName);
                op.Complete();
            }
        }

        static void Load(string sceneName)
        {
            // An unknown name still empties the scene here, while Unity logs an error and keeps
            // the current one.
            EngineLoop.DestroySceneRoots();
            string key = sceneName.Contains("/") ? sceneName.Substring(sceneName.LastIndexOf('/') + 1) : sceneName;
            int idx = IndexOf(sceneName);
            if (idx < 0) idx = IndexOf(key);
            activeName = key;
            if (idx >= 0)
            {
                Debug.Log("[SceneManager] Loading scene '" + key + "'");
                try { EngineLoop.scenes[idx].Value(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            else Debug.Log("[SceneManager] Scene '" + sceneName + "' has no builder; it loaded empty");
        }

        internal static void ResetState()
        {
            activeName = "";
            pendingLoad = null;
            pendingAsync.Clear();
        }
    }
}
