// Stand-in for the Unity engine's SceneManagement.SceneManager: LoadSceneAsync over the scenes the host registered
// with EngineHost.RegisterScene (see AsyncOperation in Coroutines.cs). Also holds namespace UnityEngine.UI.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            if (!EngineHost.scenes.ContainsKey(sceneBuildIndex))
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var load = new AsyncOperation(sceneBuildIndex);
            Engine.sceneLoads.Add(load);
            return load;
        }
    }
}

namespace UnityEngine.UI
{
    // Loading.cs imports Unity's UI namespace without using a type from it; this empty type makes the namespace exist.
    internal static class NamespaceHolder
    {
    }
}
