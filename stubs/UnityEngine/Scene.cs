// Stand-in for the Unity engine: AsyncOperation and SceneManager (scene builders are registered by the host).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string m_scene;
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        static List<AsyncOperation> s_loading = new List<AsyncOperation>();

        /// <summary>Host's part: the code that builds the scene of that name when it is loaded.</summary>
        public static void RegisterScene(string name, Action build) { s_builders[name] = build; }

        /// <summary>Destroys the scene's roots (not DontDestroyOnLoad ones) and builds the named scene now.</summary>
        public static void LoadScene(string sceneName)
        {
            if (!s_builders.TryGetValue(sceneName, out Action build)) throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            foreach (GameObject root in Engine.s_roots.ToArray())
                if (!root.m_dontDestroy) Engine.DestroyNow(root);
            build();
        }

        /// <summary>Loading reaches progress 0.9 over a few frames, then waits for allowSceneActivation.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { m_scene = sceneName };
            s_loading.Add(op);
            return op;
        }

        // Called by Engine.Step at the end of each frame.
        internal static void Tick()
        {
            foreach (AsyncOperation op in s_loading.ToArray())
            {
                op.progress = Math.Min(0.9f, op.progress + 0.15f);
                if (op.progress < 0.9f || !op.allowSceneActivation) continue;
                s_loading.Remove(op);
                LoadScene(op.m_scene);
                op.progress = 1;
            }
        }
    }
}
