// Stand-in for the Unity engine's Application: the game runs as on an Android phone set to Simplified Chinese, on a
// local network; OpenURL and Quit are logged (Quit also sets EngineHost.QuitRequested).
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.ChineseSimplified; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(EngineHost.PersistentDataPath);
                return EngineHost.PersistentDataPath;
            }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("[Application] OpenURL " + url);
        }

        public static void Quit()
        {
            Debug.Log("[Application] Quit");
            EngineHost.QuitRequested = true;
        }
    }
}
