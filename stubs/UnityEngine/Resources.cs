// Stand-in for the Unity engine's Resources: Load returns what the host registered (EngineHost.RegisterResource);
// LoadAll<AudioClip>(folder) gives one clip per file below EngineHost.ResourcesFolder/folder, named after the file.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

        public static Object Load(string path)
        {
            Object asset;
            return EngineHost.resources.TryGetValue(path, out asset) ? asset : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = EngineHost.ResourcesFolder == null ? null : Path.Combine(EngineHost.ResourcesFolder, path);
            // Any type but AudioClip gives an empty array here, unlike Unity, which loads the
            // assets of the requested type found under the folder.
            if (typeof(T) != typeof(AudioClip) || folder == null || !Directory.Exists(folder))
            {
                return new T[0];
            }
            var files = new List<string>();
            foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
            {
                if (!file.EndsWith(".meta"))
                {
                    files.Add(file);
                }
            }
            files.Sort((a, b) => string.CompareOrdinal(Path.GetFileNameWithoutExtension(a), Path.GetFileNameWithoutExtension(b)));
            var found = new T[files.Count];
            for (int i = 0; i < files.Count; i++)
            {
                AudioClip clip;
                if (!clips.TryGetValue(files[i], out clip))
                {
                    clip = new AudioClip(Path.GetFileNameWithoutExtension(files[i]));
                    clips[files[i]] = clip;
                }
                found[i] = (T)(Object)clip;
            }
            return found;
        }
    }
}
