/*
 * Help popup that hides the banner ad when it opens over the settings screen, and shows the banner
 * again on close if the settings and game screens are both still open.
 */
using UnityEngine;



public class UI_SetHelp : UI_Popups
{
    protected override void OnEnable()
    {
        base.OnEnable();
    
        if (UIMgr.Instance().IsOpened("UIGameSetting"))
        {
            AndroidSDK.Instance.CAll_DestroyBannerAd();
        }

        

    }

    protected override void Close(GameObject go)
    {
        base.Close(go);

    

        if (UIMgr.Instance().IsOpened("UIGameSetting") && UIMgr.Instance().IsOpened("UIGame"))
        {

            AndroidSDK.Instance.CAll_ShowBannerAd();
        }
      
    }
}
