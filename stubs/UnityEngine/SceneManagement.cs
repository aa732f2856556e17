// Stand-in for the Unity engine: scene loading. A load is carried out at the end of the frame by
// Host: the old scene's objects are destroyed (but those kept by DontDestroyOnLoad), sceneUnloaded
// is raised while the old scene is still the active one, then the new scene is built, its objects
// get Awake and OnEnable, and sceneLoaded is raised before their Start.
namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() { return Host.activeScene; }
        public static void LoadScene(string sceneName) { Host.RequestLoad(sceneName, -1); }
        public static void LoadScene(int sceneBuildIndex) { Host.RequestLoad(null, sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { LoadScene(sceneBuildIndex); return new AsyncOperation(); }

        internal static void Loaded(Scene scene) { sceneLoaded?.Invoke(scene, LoadSceneMode.Single); }
        internal static void Unloaded(Scene scene) { sceneUnloaded?.Invoke(scene); }
        internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; }
    }
}
