// Stand-in for the Unity engine's SceneManager and AsyncOperation, written for this project.
// What it really does: scenes are never files. LoadScene(name) is applied at the start of the next
// EngineHost.Step: root objects not kept by DontDestroyOnLoad are destroyed, the active scene is set and
// sceneLoaded is raised (the start builds the scene's objects there). LoadSceneAsync's progress rises by 0.3
// a frame to 0.9, then, once allowSceneActivation is true, the scene loads the same way and isDone is set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string sceneName;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    public struct Scene
    {
        internal string sceneName;

        public string name { get { return sceneName ?? ""; } }
    }

    public static class SceneManager
    {
        static Scene active;
        static string pending;
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return active;
        }

        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation();
            op.sceneName = sceneName;
            loads.Add(op);
            return op;
        }

        /// <summary>Start of a frame: a pending LoadScene, then the async loads.</summary>
        internal static void Advance()
        {
            if (pending != null)
            {
                string name = pending;
                pending = null;
                Apply(name);
            }
            foreach (AsyncOperation op in loads.ToArray())
            {
                if (op.progress >= 0.9f - 1e-4f)
                {
                    if (!op.allowSceneActivation) continue;
                    loads.Remove(op);
                    Apply(op.sceneName);
                    op.progress = 1f;
                    op.isDone = true;
                }
                else op.progress = Math.Min(0.9f, op.progress + 0.3f);
            }
        }

        static void Apply(string name)
        {
            EngineHost.DestroySceneForLoad();
            active = new Scene { sceneName = name };
            Action<Scene, LoadSceneMode> h = sceneLoaded;
            if (h == null) return;
            try { h(active, LoadSceneMode.Single); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void ResetState()
        {
            active = default(Scene);
            pending = null;
            loads.Clear();
        }
    }
}
