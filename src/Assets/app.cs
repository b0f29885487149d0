/*
 * Creates the AppStateMachine on Start and ticks it every frame. On resume after a pause longer
 * than five seconds it asks AndroidSDK to show an interstitial ad, unless the skip flag is set.
 * Backspace erases all PlayerPrefs, including the stored win records.
 */
using System;
using UnityEngine;

public class AppliactionMain : MonoBehaviour
{

    AppStateMachine app;

    DateTime pauseTime;

    private void Start()
    {
        app = new AppStateMachine();
    }


    private void OnApplicationPause(bool pause)
    {

        if (pause)
        {
            pauseTime = DateTime.Now;
        }
        else
        {
            if (!GameDefine.PauseBackIsShowInterstitial)
            {
                GameDefine.PauseBackIsShowInterstitial = true;
                return;
            }
            if ((DateTime.Now - pauseTime).TotalSeconds > 5)
            {
                AndroidSDK.Instance.CAll_ShowInterstitialAd(null);
            }
        }
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            PlayerPrefs.DeleteAll();
        }
        app.Update();
    }

    public void GoToGame()
    {
    }
}
