// Not a Unity type: what Unity's player loop and the device do (scenes, resources, frames, input, pause, quit),
// driven by the host example and the tests.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameSeconds = 1f / 30f;      // one frame of game time (times Time.timeScale)

        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static string persistentDataPath;

        public static int FrameCount { get; private set; }

        // Application.persistentDataPath; default $MAHJONG_DATA, else <LocalApplicationData>/SichuanMahjong.
        public static string PersistentDataPath
        {
            get
            {
                if (persistentDataPath == null)
                {
                    string fromEnvironment = Environment.GetEnvironmentVariable("MAHJONG_DATA");
                    persistentDataPath = !string.IsNullOrEmpty(fromEnvironment) ? fromEnvironment
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SichuanMahjong");
                }
                return persistentDataPath;
            }
            set { persistentDataPath = value; }
        }

        // The game's Resources folder on disk: Resources.LoadAll<AudioClip>(sub) lists the files below it.
        public static string ResourcesFolder { get; set; }

        // Application.Quit was called.
        public static bool QuitRequested { get; internal set; }

        // Forgets every object, scene, resource, pending input, coroutine and queued message.
        public static void Reset()
        {
            Engine.Clear();
            scenes.Clear();
            resources.Clear();
            Resources.clips.Clear();
            Input.Clear();
            AndroidJavaObject.answers.Clear();
            Time.Reset();
            FrameCount = 0;
            QuitRequested = false;
        }

        public static void RegisterScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        // Ends the old scene's objects (not DontDestroyOnLoad ones nor prefabs) and builds the scene; its scripts get
        // Awake and OnEnable when the build returns.
        public static void LoadScene(int buildIndex)
        {
            Action build = scenes[buildIndex];
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.destroyed && go.transform.parentTransform == null && !go.asset && !go.dontDestroyOnLoad)
                {
                    Engine.DestroyNow(go);
                }
            }
            Engine.hold++;
            try
            {
                build();
            }
            finally
            {
                Engine.ReleaseHold();
            }
        }

        // Runs build with messages held back and marks the returned hierarchy as an asset: it gets no messages,
        // GameObject.Find does not see it, scene loads keep it; Instantiate of it gives a live copy.
        public static GameObject Prefab(Func<GameObject> build)
        {
            Engine.hold++;
            try
            {
                GameObject root = build();
                MarkAsset(root);
                return root;
            }
            finally
            {
                Engine.ReleaseHold();
            }
        }

        static void MarkAsset(GameObject go)
        {
            go.asset = true;
            foreach (Transform child in go.transform.children)
            {
                MarkAsset(child.gameObject);
            }
        }

        public static void RegisterResource(string path, Object asset)
        {
            resources[path] = asset;
        }

        public static void Step()
        {
            FrameCount++;
            Input.BeginFrame();
            Engine.Frame();
            Input.EndFrame();
        }

        // Steps until that much game time has passed: seconds*30 frames, at least one.
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameSeconds));
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
        }

        // Input.GetKeyDown/GetKeyUp(key) true during the next frame only.
        public static void PressKey(KeyCode key)
        {
            Input.nextKeys.Add(key);
        }

        // Input.GetMouseButtonDown(0) true during the next frame only; Physics.Raycast then hits `under` if it is
        // active and has an enabled Collider.
        public static void PointerDown(GameObject under)
        {
            Input.nextMouseDown = true;
            Input.nextUnder = under;
        }

        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in Engine.behaviours.ToArray())
            {
                if (b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    Engine.Message(b, "OnApplicationPause", paused);
                }
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in Engine.behaviours.ToArray())
            {
                if (b.awoken && !b.destroyed)
                {
                    Engine.Message(b, "OnApplicationQuit");
                }
            }
        }
    }
}
