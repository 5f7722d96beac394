// Stand-in for UnityEngine.SceneManagement and AsyncOperation. Scenes are not written here, so
// loading one records it as the active scene.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : CustomYieldInstruction
    {
        internal readonly string m_sScene;
        internal bool m_bDone;

        internal AsyncOperation(string scene) { m_sScene = scene; }

        /// <summary>The scene becomes active on the first frame at which activation is allowed.</summary>
        public bool allowSceneActivation { get; set; } = true;

        // Unity stops at 0.9 while activation is held back.
        public float progress { get { return m_bDone ? 1f : 0.9f; } }
        public bool isDone { get { return m_bDone; } }
        public override bool keepWaiting { get { return !isDone; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string s_sActive = "";
        static readonly List<AsyncOperation> s_listLoading = new List<AsyncOperation>();

        internal static void Forget() { s_sActive = ""; s_listLoading.Clear(); }

        internal static void Tick()
        {
            foreach (AsyncOperation op in s_listLoading.ToArray())
            {
                if (!op.allowSceneActivation) continue;
                s_listLoading.Remove(op);
                LoadScene(op.m_sScene);
                op.m_bDone = true;
            }
        }

        public static Scene GetActiveScene() { return new Scene { name = s_sActive }; }

        public static void LoadScene(string sceneName)
        {
            s_sActive = sceneName;
            Debug.Log("SceneManager: loaded scene " + sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation(sceneName);
            s_listLoading.Add(op);
            return op;
        }
    }
}
