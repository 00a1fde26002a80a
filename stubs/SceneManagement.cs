// Stand-in for Unity's UI text and scene manager, not Unity's code. The host registers each scene's builder.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public class Scene
    {
        public string name;
        public readonly List<Transform> roots = [];

        public GameObject[] GetRootGameObjects() => roots.Select(r => r.gameObject).ToArray();
    }

    public static class SceneManager
    {
        public static readonly Dictionary<string, Action> builders = [];
        public static readonly List<Scene> loaded = [];
        static readonly Queue<(string name, LoadSceneMode mode)> pending = [];
        static Scene active;
        internal static Scene building;

        // Done at the start of the next frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => pending.Enqueue((sceneName, mode));

        public static void SetActiveScene(Scene scene) => active = scene;
        public static Scene GetActiveScene() => active;
        /// <summary>
        /// A name that is not loaded gives null in this stub, unlike Unity, whose Scene is a struct
        /// and comes back invalid.
        /// </summary>
        public static Scene GetSceneByName(string name) => loaded.Find(s => s.name == name);

        internal static void LoadPending()
        {
            for (var n = pending.Count; n > 0; n--)
            {
                var load = pending.Dequeue();
                var scene = building = new Scene { name = load.name };
                if (load.mode == LoadSceneMode.Single)
                {
                    loaded.Clear();
                    Engine.routines.Clear();
                    active = scene;
                }
                loaded.Add(scene);
                builders[load.name]();
                building = null;
                Engine.Call("Awake", [scene]);
            }
        }
    }
}
