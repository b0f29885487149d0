/*
 * Resumes background music through the one shared instance by calling Play on the AudioSource of
 * SoundManager's object, only when it is stopped, so a track already running is never restarted.
 */
using UnityEngine;

/// <summary>
/// 广告后恢复背景音乐
/// </summary>
class AudioMgr
{
    static AudioMgr instance = new AudioMgr();

    public static AudioMgr Instance()
    {
        return instance;
    }

    /// <summary>
    /// 重新播放背景音乐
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
