/*
 * Builds the two scenes the host registers: BuildLoading makes the Loading object with its door
 * and background tweens, and BuildMain assembles the sound manager, the NGUI root with its camera
 * and UIMgr, every screen under UIMgr, the 3-D table and AppliactionMain. BuildLobby and BuildRoom
 * are BuildMain's helpers for the two screens this file lays out itself. Order inside BuildMain
 * matters: TableScene.BuildUIGame has to run before TableScene.BuildTable, because BuildTable
 * writes the new table into the UIGame screen that BuildUIGame kept.
 */
using UnityEngine;

namespace Host
{
    // The game's two scenes, as the smallest hierarchies its scripts need (the scene files are not in the project).
    public static class Scenes
    {
        // Scene 0: the loading screen; its doors open (short tweens) and the background tween lets scene 1 in.
        public static void BuildLoading()
        {
            GameObject go = Build.Child(null, "Loading");
            Loading loading = go.AddComponent<Loading>();
            // Build.Tween returns the tween it adds, so each Loading field holds the TweenScale
            // itself, not the child object.
            loading.door_left = Build.Tween<TweenScale>(Build.Child(go.transform, "door_left"));
            loading.door_right = Build.Tween<TweenScale>(Build.Child(go.transform, "door_right"));
            loading.backGround = Build.Tween<TweenScale>(Build.Child(go.transform, "backGround"));
        }

        // Scene 1: the services, the UI root with every screen under UIMgr, and the 3-D table.
        public static void BuildMain()
        {
            Build.Child<AndroidSDK>(null, "AndroidSDK");

            GameObject sound = Build.Child(null, "SoundManager");
            SoundManager soundManager = sound.AddComponent<SoundManager>();
            soundManager.audioSource = sound.AddComponent<AudioSource>();
            // Each string both names the clip loaded by Build.Clip and is the name passed to
            // Build.Set on soundManager, so it has to match there too.
            foreach (string clip in new[] { "music_Lobby", "music_Game", "huZiMo", "huDianPao" })
            {
                Build.Set(soundManager, clip, Build.Clip(clip));
            }

            // The camera gets both Camera and UICamera; UICamera.Click is what Session uses to
            // deliver taps.
            GameObject root = Build.Child(null, "UI Root");
            root.AddComponent<UIRoot>();
            GameObject camera = Build.Child(root.transform, "Camera");
            camera.AddComponent<Camera>();
            camera.AddComponent<UICamera>();
            // Every screen built below is a child of this transform, which is what the
            // deactivation pass walks.
            Transform uiMgr = Build.Child<UIMgr>(root.transform, "UIMgr").transform;

            BuildLobby(uiMgr);
            BuildRoom(uiMgr);
            LobbyScreens.Build(uiMgr);
            TableScene.BuildUIGame(uiMgr);
            // LobbyScreens already saves its screens inactive; this pass also hides the ones built
            // here and in TableScene, and leaves alone any child without a UIBase component.
            for (int i = 0; i < uiMgr.childCount; i++)
            {
                GameObject screen = uiMgr.GetChild(i).gameObject;
                if (screen.GetComponents<UIBase>().Length > 0)
                {
                    screen.SetActive(false);
                }
            }

            // NGUI's UIRoot scale: a UI unit is a pixel of the screen's height.
            root.transform.localScale = Vector3.one * (2f / Screen.height);

            // BuildTable stores the table into the UIGame screen made by TableScene.BuildUIGame
            // above, so it cannot move before that call.
            TableScene.BuildTable();

            // Added after UIMgr, so that its Start (which registers the screens) runs first.
            Build.Child<AppliactionMain>(null, "AppliactionMain");
        }

        // The lobby (UILobby.cs): mode buttons, HUD with gold, level, experience and avatar, the side buttons.
        static void BuildLobby(Transform uiMgr)
        {
            GameObject go = Build.Child(uiMgr, "UILobby");
            UILobby lobby = go.AddComponent<UILobby>();
            Transform t = go.transform;

            // Each group (Btn_Left, Start, HUD) gets a TweenTransform on its own object before its
            // buttons are created inside it by path.
            Build.Tween<TweenTransform>(Build.Child(t, "Btn_Left"));
            Build.Button(t, "Btn_Left/Btn_Shop");
            lobby.btn_Firstrecharge = Build.Button(t, "Btn_Left/Btn_Firstrecharge");
            lobby.btn_Firstrecharge.AddComponent<TweenScale>();
            Build.Path(t, "Btn_Left/Btn_Firstrecharge/Sign");
            lobby.btn_WeiChet = Build.Button(t, "Btn_Left/Btn_WeiXin");
            Build.Path(t, "Btn_Left/Btn_WeiXin/Sign");
            lobby.TEST = Build.Child(t, "TEST");
            // TEST is kept on the lobby but switched off at once.
            lobby.TEST.SetActive(false);

            Build.Tween<TweenTransform>(Build.Child(t, "Start"));
            Build.Button(t, "Start/Btn_xuezhan");
            Build.Button(t, "Start/Btn_xueliu");

            Build.Tween<TweenTransform>(Build.Child(t, "HUD"));
            Build.Button(t, "HUD/Btn_Setting");
            // Sign and Turn each get a TweenScale and a Sign child, the same pair
            // Btn_Firstrecharge has above.
            foreach (string pulsing in new[] { "HUD/Btn_Sign", "HUD/Btn_Turn" })
            {
                Build.Button(t, pulsing).AddComponent<TweenScale>();
                Build.Path(t, pulsing + "/Sign");
            }
            lobby.btn_Back = Build.Button(t, "HUD/Btn_Back");
            Build.Button(t, "HUD/Info/Gold/Sprite");
            Build.Path<UILabel>(t, "HUD/Info/Gold/GoldCount");
            lobby.playerCase_Now = Build.Path(t, "HUD/Info/PlayerCase").transform;
            lobby.playerCase_Main = Build.Path(t, "HUD/Info/PlayerCaseMain").transform;
            // Two fixed placements for the player case at the same height 300: the main one at x
            // -520, the room one 140 units further right at x -380.
            lobby.playerCase_Main.localPosition = new Vector3(-520f, 300f, 0f);
            lobby.playerCase_Room = Build.Path(t, "HUD/Info/PlayerCaseRoom").transform;
            lobby.playerCase_Room.localPosition = new Vector3(-380f, 300f, 0f);
            Build.Button(t, "HUD/Info/PlayerCase/Player").AddComponent<UISprite>();
            Build.Path<UILabel>(t, "HUD/Info/PlayerCase/level/Lv/Label");
            Build.Path<UISlider>(t, "HUD/Info/PlayerCase/level/Experience");
            Build.Path<UILabel>(t, "HUD/Info/PlayerCase/level/Experience/Label");

            // The lobby keeps the girl texture's GameObject, not its tween; the texture hangs
            // under BG.
            lobby.gril_gameObject = Build.Tween<TweenTransform>(Build.Child(Build.Path(t, "BG").transform, "TextureGirl")).gameObject;
        }

        // The room choice (UI_Room.cs): six rooms with bet and gold range, the mode picture, back.
        static void BuildRoom(Transform uiMgr)
        {
            GameObject go = Build.Child(uiMgr, "UI_Room");
            UI_Room room = go.AddComponent<UI_Room>();
            Transform left = Build.Tween<TweenTransform>(Build.Child(go.transform, "Left")).transform;
            Build.Button(left, "Btn_Back");
            room.model = Build.Child<UISprite>(left, "Model");
            // RoomRoot sits inside the tweened Right panel; the six room names end in the digits 1
            // to 6 in list order.
            Transform rooms = Build.Path(Build.Tween<TweenTransform>(Build.Child(go.transform, "Right")).transform, "RoomRoot").transform;
            foreach (string name in new[] { "Initial1", "Intermediate2", "Senior3", "InitialChangeTree4", "IntermediateChangeTree5", "SeniorChangeTree6" })
            {
                // Each room is tappable and carries a Lesser_value label and a Glod/Label label.
                Transform r = Build.Button(rooms, name).transform;
                Build.Child<UILabel>(r, "Lesser_value");
                Build.Path<UILabel>(r, "Glod/Label");
            }
        }
    }
}
