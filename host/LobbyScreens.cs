using UnityEngine;

namespace Host
{
    // The lobby's other screens (UIBase children of UIMgr) and the pop-ups UIMgr loads from Resources/UI, as the
    // smallest hierarchies their scripts need; their serialized values come from Data/<Component>.json.
    public static class LobbyScreens
    {
        public static void Build(Transform uiMgr)
        {
            BuildSign(uiMgr);
            BuildSetting(uiMgr);
            BuildLuckdraw(uiMgr);
            BuildRecharge(uiMgr);
            BuildFirstrecharge(uiMgr);
            BuildWeal(uiMgr);
        }

        public static void RegisterPrefabs()
        {
            Register(BuildWarning);
            Register(BuildGongXiHuoDe);
            Register(BuildPopUp);
            Register(BuildMessage);
            Register(BuildWeChat);
            Register(BuildChoosePlayerIcon);
            Register(BuildHelp);
            Register(BuildBlock);
            Register(BuildGiveAssistance);
        }

        // The daily sign-in (UI_Sign.cs): seven day cells, the cumulative-day label.
        static void BuildSign(Transform uiMgr)
        {
            UI_Sign sign = NewScreen<UI_Sign>(uiMgr, "UIGameSign");
            Transform t = sign.transform;
            sign.dayList = new GameObject[7];
            for (int i = 0; i < sign.dayList.Length; i++)
            {
                Transform day = Host.Build.Path(t, "Days/Day" + (i + 1)).transform;
                Host.Build.Child(day, "Sign");
                Host.Build.Child(day, "Right");
                Host.Build.Child<UILabel>(day, "LabelMoney");
                sign.dayList[i] = day.gameObject;
            }
            sign.cumulativeLabel = Host.Build.Path<UILabel>(t, "Sprite/CumulativeLabel/Day");
        }

        // The settings (UI_SettingSwich.cs): six switches named Switch<index>_<setting>, the help button.
        static void BuildSetting(Transform uiMgr)
        {
            Transform t = NewScreen<UI_SettingSwich>(uiMgr, "UIGameSetting").transform;
            Host.Build.Tween<TweenScale>(Host.Build.Path(t, "Container"));
            string[] names = { "Music", "Sound", "Shake", "Localism", "ClickOnPlay", "EnlargeBrand" };
            for (int i = 0; i < names.Length; i++)
            {
                Host.Build.Button(t, "Container/SwitchRoot/Switch" + i + "_" + names[i]).AddComponent<UISprite>();
            }
            Host.Build.Button(t, "Container/Help");
        }

        // The lucky draw (UI_Luckdraw.cs): the wheel `free` with eight prizes, turned by `roll`; the lights; the lamps.
        static void BuildLuckdraw(Transform uiMgr)
        {
            UI_Luckdraw luck = NewScreen<UI_Luckdraw>(uiMgr, "UILuckdraw");
            Transform t = luck.transform;
            Host.Build.Tween<TweenScale>(Host.Build.Path(t, "Luck"));
            GameObject free = Host.Build.Button(t, "Luck/draw/free");
            for (int i = 1; i <= 8; i++)
            {
                Host.Build.Path<UISprite>(free.transform, "JiangXiang/JiangPin" + i + "/Sprite");
                Host.Build.Path<UILabel>(free.transform, "JPBQ/JB/JiangPin" + i);
            }
            Host.Build.Path<UILabel>(t, "Luck/TiShi/chance/ChiShu");

            luck.roll = free.AddComponent<TweenRotation>();
            luck.roll.enabled = false;

            luck.GH = new GameObject[2];
            for (int i = 0; i < luck.GH.Length; i++)
            {
                luck.GH[i] = Host.Build.Tween<TweenAlpha>(Host.Build.Path(t, "Luck/draw/GH" + i)).gameObject;
            }

            // The lamps round the wheel blink: their Animation replays every three seconds.
            luck.Deng = Host.Build.Path(t, "Luck/Deng");
            luck.Deng.AddComponent<Animation>();
            luck.Deng.AddComponent<UI_Animator>().time = 3f;
        }

        // The shop (UI_Recharge.cs): one yuan<i> pack per configured pack, at most six.
        static void BuildRecharge(Transform uiMgr)
        {
            UIRecharge shop = NewScreen<UIRecharge>(uiMgr, "UIRecharge");
            Transform t = shop.transform;
            Host.Build.Tween<TweenScale>(Host.Build.Path(t, "Container"));
            Host.Build.Button(t, "Container/Esc");
            for (int i = 0; i < Mathf.Min(shop.configs.Length, 6); i++)
            {
                Transform pack = Host.Build.Path(t, "Container/Btn_Recharge/yuan" + i).transform;
                Host.Build.Button(pack, "buy");
                Host.Build.Child<UILabel>(pack, "rmb");
                Host.Build.Child<UILabel>(pack, "Gold");
            }
        }

        // The first-recharge gift (UI_Firstrecharge.cs); it finds the lobby's gold label through its parent.
        static void BuildFirstrecharge(Transform uiMgr)
        {
            Transform t = NewScreen<UI_Firstrecharge>(uiMgr, "UI_Firstrecharge").transform;
            Host.Build.Tween<TweenScale>(Host.Build.Path(t, "Firstrecharge"));
            Host.Build.Button(t, "Firstrecharge/Back");
            Host.Build.Button(t, "Firstrecharge/Btn_Go");
            Host.Build.Path<UILabel>(t, "Firstrecharge/Btn_Go/Label");
        }

        // The weal screen (UI_Weal.cs): three buttons whose parent's name ends in the weal's number.
        static void BuildWeal(Transform uiMgr)
        {
            Transform t = NewScreen<UI_Weal>(uiMgr, "UI_Weal").transform;
            Host.Build.Tween<TweenScale>(Host.Build.Path(t, "Weal"));
            Host.Build.Button(t, "Weal/Back");
            foreach (string weal in new[] { "Relief1", "Firstrecharge2", "FreeGold3" })
            {
                Host.Build.Button(t, "Weal/Btn_Weal/" + weal + "/Btn");
            }
        }

        // UI_Warning.cs: text, OK and Close buttons with their labels in a grid.
        static GameObject BuildWarning()
        {
            Transform t = Popup("UI_Warning", "Ok", "Close");
            Host.Build.Path<UILabel>(t, "Root/Label");
            Host.Build.Path<UIGrid>(t, "Root/Grid");
            Host.Build.Path<UILabel>(t, "Root/Grid/Ok/Label");
            Host.Build.Path<UILabel>(t, "Root/Grid/Close/Label");
            t.gameObject.AddComponent<UI_Warning>();
            return t.gameObject;
        }

        // UI_GongXiHuoDe.cs: the reward pop-up, with its sound (UI_Sound) and gold rain (UI_RainEffect).
        static GameObject BuildGongXiHuoDe()
        {
            GameObject go = Host.Build.Child(null, "UIGongXiHuoDe");
            Transform t = go.transform;
            UI_GongXiHuoDe gongXi = go.AddComponent<UI_GongXiHuoDe>();
            gongXi.headInfo = Host.Build.Tween<TweenScale>(Host.Build.Path(t, "GongXi/Head"));
            gongXi.goldInfo = Host.Build.Tween<TweenScale>(Host.Build.Path(t, "GongXi/GoldInfo"));
            Host.Build.Tween<TweenPosition>(Host.Build.Path(t, "GongXi/GoldInfo/Money"));
            gongXi.showMoney = Host.Build.Path<UILabel>(t, "GongXi/GoldInfo/Money/ShowMoney");
            gongXi.btn_GXHD = Host.Build.Tween<TweenScale>(Host.Build.Path(t, "GongXi/Btn"));
            gongXi.btn = Host.Build.Button(t, "GongXi/Btn").transform;
            Host.Build.Path<UIGrid>(t, "GongXi/Items");
            Host.Build.Path<UILabel>(t, "GongXi/Items/Item/Label");
            Host.Build.Path(t, "GongXi/Items/Item").SetActive(false);

            go.AddComponent<AudioSource>().clip = Host.Build.Clip("GongXiHuoDe");
            go.AddComponent<UI_Sound>();

            UI_RainEffect rain = Host.Build.Child<UI_RainEffect>(t, "Rain");
            rain.sprite = EngineHost.Prefab(() =>
            {
                GameObject coin = Host.Build.Child(null, "Coin");
                coin.AddComponent<UISprite>().spriteName = GameDefine.Gold_ICON[0];
                coin.AddComponent<Rigidbody>();
                return coin;
            });
            rain.max = 5;
            return go;
        }

        // UI_PopUp.cs: a message with one button.
        static GameObject BuildPopUp()
        {
            GameObject go = Host.Build.Child(null, "UI_PopUp");
            Transform t = go.transform;
            Host.Build.Tween<TweenScale>(Host.Build.Path(t, "PopUp"));
            Host.Build.Button(t, "PopUp/Btn_Ensure");
            Host.Build.Path<UILabel>(t, "PopUp/Label");
            go.AddComponent<UI_PopUp>();
            return go;
        }

        // UI_Message.cs: the fading flow message and its four direction arrows.
        static GameObject BuildMessage()
        {
            GameObject go = Host.Build.Child(null, "UI_Message");
            Transform t = go.transform;
            Host.Build.Path<UILabel>(t, "FlowMessages/Label");
            TweenAlpha fade = Host.Build.Tween<TweenAlpha>(Host.Build.Path(t, "FlowMessages/Label"));
            fade.duration = 2f;
            fade.to = 0f;
            foreach (string dir in new[] { "Up", "Down", "Left", "Right" })
            {
                Host.Build.Path(t, "FlowMessages/Label/Container/" + dir);
            }
            go.AddComponent<UI_Message>();
            return go;
        }

        // UI_WeChat.cs: the redeem-code input and its three buttons (UI_WeChat.Start wires them).
        static GameObject BuildWeChat()
        {
            GameObject go = Host.Build.Child(null, "UI_WeChat");
            Transform t = go.transform;
            UI_WeChat weChat = go.AddComponent<UI_WeChat>();
            weChat.tweener = Host.Build.Tween<TweenScale>(Host.Build.Path(t, "Root"));
            GameObject input = Host.Build.Button(t, "Root/Input");
            weChat.input = input.AddComponent<UIInput>();
            weChat.inputLabel = Host.Build.Child<UILabel>(input.transform, "Label");
            weChat.ReceiveAReward = Host.Build.Button(t, "Root/ReceiveAReward");
            weChat.GoImmediately = Host.Build.Button(t, "Root/GoImmediately");
            weChat.close = Host.Build.Button(t, "Root/Close");
            return go;
        }

        // UI_ChoosePlayerIcon.cs: one Icon_<n> per avatar of GameDefine, each with its QueDing tick; OK.
        static GameObject BuildChoosePlayerIcon()
        {
            Transform t = Popup("UI_ChoosePlayerIcon", "Close");
            for (int i = 0; i < GameDefine.PlAYER_ICON.Length; i++)
            {
                GameObject icon = Host.Build.Button(t, "Root/Icons/Icon_" + i);
                icon.AddComponent<UISprite>().spriteName = GameDefine.PlAYER_ICON[i];
                Host.Build.Child(icon.transform, "QueDing");
            }
            Host.Build.Button(t, "Root/Btn_OK");
            t.gameObject.AddComponent<UI_ChoosePlayerIcon>();
            return t.gameObject;
        }

        // UI_SetHelp.cs: the rules page, closed by its button or the block.
        static GameObject BuildHelp()
        {
            Transform t = Popup("UIGameHelp", "Close");
            t.gameObject.AddComponent<UI_SetHelp>();
            return t.gameObject;
        }

        // UI_GiveAssistance.cs: the relief pop-up (a UI_Popups); Show fills Root/Label and Root/LabelNum.
        static GameObject BuildGiveAssistance()
        {
            Transform t = Popup("UI_GiveAssistance", "Close");
            t.gameObject.AddComponent<UI_GiveAssistance>();
            return t.gameObject;
        }

        // The input blocker shown while a payment runs (no script).
        static GameObject BuildBlock()
        {
            GameObject go = Host.Build.Child(null, "UIBlock");
            go.AddComponent<BoxCollider>();
            return go;
        }

        // A pop-up of UI_Popups: the Block behind, Root with its opening tween, and Root/Grid buttons.
        static Transform Popup(string name, params string[] buttons)
        {
            Transform t = Host.Build.Child(null, name).transform;
            Host.Build.Button(t, "Block");
            Host.Build.Tween<TweenScale>(Host.Build.Path(t, "Root"));
            foreach (string button in buttons)
            {
                Host.Build.Button(t, "Root/Grid/" + button);
            }
            return t;
        }

        static void Register(System.Func<GameObject> build)
        {
            GameObject prefab = EngineHost.Prefab(build);
            EngineHost.RegisterResource("UI/" + prefab.name, prefab);
        }

        // A screen under UIMgr, saved inactive, with its component and its data.
        static T NewScreen<T>(Transform uiMgr, string name) where T : Component
        {
            GameObject go = Host.Build.Child(uiMgr, name);
            go.SetActive(false);
            T screen = go.AddComponent<T>();
            Data.Apply(screen);
            return screen;
        }
    }

}
