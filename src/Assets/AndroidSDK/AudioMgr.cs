using UnityEngine;

/// <summary>
/// The music player the SDK resumes after an ad: SoundManager's background music.
/// </summary>
class AudioMgr
{
    static AudioMgr instance = new AudioMgr();

    public static AudioMgr Instance()
    {
        return instance;
    }

    /// <summary>
    /// Plays again the music SoundManager set last (lobby or table); index 1 is the background music.
    /// </summary>
    public void PlayBgm(int index)
    {
        AudioSource music = SoundManager.Instance.GetComponent<AudioSource>();
        if (!music.isPlaying)
        {
            music.Play();
        }
    }
}
