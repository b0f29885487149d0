/*
 * Plays the attached AudioSource on enable if sound effects are on in GameSetting, and stops it on
 * disable.
 */
using UnityEngine;

public class UI_Sound : MonoBehaviour {
    private void OnEnable()
    {
        AudioSource source = GetComponent<AudioSource>();
        if (GameSetting.Instance.SoundEffect)
        {
            source.Play();
        }
    }
    private void OnDisable()
    {
        AudioSource source = GetComponent<AudioSource>();
        source.Stop();
    }
}
