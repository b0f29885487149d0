// Stand-in for the Unity engine's AudioClip, AudioSource and Animation: nothing is heard or drawn; they hold their
// state and log each play ("[Audio] ...", "[Animation] ...").
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // Not in Unity (clips come from assets there): the host makes the clips a scene's fields hold.
        public AudioClip()
        {
        }

        internal AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        // Set by Play until Stop: the clips have no length here.
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            isPlaying = true;
            Debug.Log("[Audio] " + name + " plays " + clip.name);
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                Debug.LogWarning("[Audio] " + name + ": PlayOneShot without a clip");
                return;
            }
            Debug.Log("[Audio] " + name + " plays once " + clip.name);
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animation : Behaviour
    {
        bool playing;

        public bool Play()
        {
            playing = true;
            Debug.Log("[Animation] " + name + " plays");
            return playing;
        }
    }
}
