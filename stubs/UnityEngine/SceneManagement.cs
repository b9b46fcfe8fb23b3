// Stand-in for the Unity engine: SceneManagement (scenes are the prefab lists Resources/Scenes/<name>.txt), ScriptableObject, TextAsset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
    }

    public class TextAsset : Object
    {
        private readonly string m_Text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text { get { return m_Text; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text); } }
        public override string ToString() { return m_Text; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string m_Name;
        internal int m_Handle;

        public string name { get { return m_Name; } }
        public string path { get { return "Scenes/" + m_Name; } }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        private static Scene s_Active;
        private static int s_Handles;
        private static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();

        public static Scene GetActiveScene() { return s_Active; }

        /// <summary>Loads at the end of the current frame.</summary>
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            op.m_Progress = 0.9f;
            s_Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
        }

        /// <summary>Progress reaches 0.9 at the end of the frame; the scene is switched at the end of a
        /// later frame once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            s_Pending.Add(new KeyValuePair<string, AsyncOperation>(sceneName, op));
            return op;
        }

        internal static void EndOfFrame()
        {
            foreach (var p in s_Pending.ToArray())
            {
                AsyncOperation op = p.Value;
                if (op.m_Progress < 0.9f) { op.m_Progress = 0.9f; continue; }
                if (!op.allowSceneActivation) continue;
                s_Pending.Remove(p);
                LoadNow(p.Key);
                op.Complete();
            }
        }

        /// <summary>Destroys the roots not kept by DontDestroyOnLoad, then creates the scene's prefabs:
        /// all objects first, then their Awake/OnEnable in list order.</summary>
        internal static bool LoadNow(string sceneName)
        {
            string text = Resources.ReadText("Scenes/" + sceneName + ".txt");
            if (text == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings (no Resources/Scenes/" + sceneName + ".txt).");
                return false;
            }
            foreach (GameObject root in Runtime.roots.ToArray())
                if (!root.dontDestroyOnLoad) Object.DestroyImmediate(root);
            s_Active = new Scene { m_Name = sceneName, m_Handle = ++s_Handles };
            List<GameObject> created = new List<GameObject>();
            Runtime.holdActivation = true;
            try
            {
                foreach (string raw in text.Split('\n'))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    GameObject prefab = Resources.Load<GameObject>(line);
                    if (prefab == null) { Debug.LogError("Scene " + sceneName + ": no prefab at Resources/" + line); continue; }
                    GameObject go = Object.Instantiate(prefab);
                    go.name = prefab.name;
                    created.Add(go);
                }
            }
            finally { Runtime.holdActivation = false; }
            foreach (GameObject go in created) Runtime.Refresh(go);
            return true;
        }

        internal static void EngineReset() { s_Pending.Clear(); s_Active = default(Scene); }
    }
}
