/*
 * Holds static tuning values and shared state. It covers layer lookups, table constants, room
 * amounts, the rigging parameters read by AMaJiangCheat and GameWinRateRecord, flags that other
 * code toggles, and stored strings and textures. Most fields are mutable statics, not constants,
 * so any code can change them at run time. Setting BILLION20MEID also compares it with the
 * AndroidSDK device identifier, and on a match credits GameSave.WinPoint once, guarded by a flag
 * in GameSave.
 */
using System;
using UnityEngine;

/// <summary>
/// 游戏数据定义类
/// </summary>
public class GameDefine
{
    /// <summary>
    /// The layer is looked up by name on every access, and LayerMask.NameToLayer gives −1 if that
    /// layer is not defined.
    /// </summary>
    public static int TILE_LAYER_LOCAL_PLAYER_HOLD { get { return LayerMask.NameToLayer("LocalPlayerTile"); } }
    public static int TILE_LAYER_LOCAL_PLAYER_HOLD_BLANK { get { return LayerMask.NameToLayer("LocalPlayerBlank"); } }
    public static int TILE_LAYER_HIGHLIGHT { get { return LayerMask.NameToLayer("HighLight"); } }

    /// <summary>
    /// The cheat code uses this as the seat modulus and as the upper bound of AI seats.
    /// </summary>
    public const int MAX_PLAYER = 4;
    public const int ROLL_Count = 1;
    public const float TILE_SCALE = 1f;
    public const float TILE_SIZE_X = 0.049f;
    public const float TILE_SIZE_Y = 0.035f;
    public const float TILE_SIZE_Z = 0.07f;
    public static int LowNormal = 800;
    public static int MidNormal = 2000;
    public static int HghNormal = 5000;
    public static int LowSanZhang = 500;
    public static int MidSanZhang = 1200;
    public static int HghSanZhang = 4000;

    public static int LowMin = 1000;
    public static int LowMax = 100000;

    public static int MidMin = 50000;
    public static int MidMax = 750000;

    public static int HghMin = 500000;
    /// <summary>
    /// 作弊概率 曲線
    /// </summary>
    public static float CHEAT_CURVE = 0.5f;

    /// <summary>
    /// 緊急保護 最少勝率
    /// </summary>
    public static float EMERGENCY_PROTECTION_WINRATE = 0.3f;
    /// <summary>
    /// 最近勝率 影響比例
    /// </summary>
    public static float LATELY_WINRATE_EFFECT = 0.6f;
    /// <summary>
    /// 最近勝率 次數
    /// </summary>
    public static int LATELY_WINRATE_COUNT = 15;
    /// <summary>
    /// 系統給玩家初始分數
    /// </summary>
    public static int BEGINNER_WINRATE_POINT = 30000;


    /// <summary>
    /// 是否為玩家配牌
    /// </summary>
    public static bool PLAYER_DEALTILES_GOODLUCK = true;

    /// <summary>
    /// One multiplier per bet level 0, 1 and 2. It scales the player chance and emergency threshold
    /// directly, and the AI chance by one minus itself.
    /// </summary>
    public static float ROOM_CHEAT_MODULUS_LOW = 0.8f ;
    public static float ROOM_CHEAT_MODULUS_MID = 0.6f ;
    public static float ROOM_CHEAT_MODULUS_HIGH = 0.4f ;
    /// <summary>
    /// The power applied before Log10 in the AI chance, so it multiplies log10 of the ratio by 3.
    /// </summary>
    public static float AI_GOODTILES_EFFECT = 3;
    public static float AI_MAX_CHEAT_CHANCE = 0.8f;
    public static bool isUnlock = false;
    public static int VIDEO_COUNTDOWN = 180;
    public static DateTime firstTime = new DateTime(2018, 4, 16, 10, 10, 0);
    public static int weiChetReward = 10000;
    /// <summary>
    /// AppliactionMain skips one resume ad while this is false and then sets it back to true.
    /// </summary>
    public static bool PauseBackIsShowInterstitial = true;
    public static bool isTheUSAIP = false;//当前服务器IP 是否在美国
    public static bool IsPopUpWeiChet = false;//当前是否弹出微信授权页面
    #region 广告按用户IP地址显示。 美国
   
    public static string lorderaUSA = "5Af0DLXBVvtdRCepSIjg7de1Ral98IS1VkI9j/YyIIOtymtWNw2i4nxzPyJrKuMj";
    public static string torrevelUSA = "t3DjWBAXFTOTUn7nLwX1Jg==";
    public static string gohaoinUSA = "1yGXiCjFjQa6yursR+QXZw==";
    #endregion
    #region 广告按用户IP地址显示。 中国
    public static string lorderaChina = "K6t7s+4UPXHVEeaETHltF1me7/ewhH4d6RhurQ4LbQujJTSUjidl5OscCC+2KzsUimsGMTgeZeeDToUvyOabZQ==";
    public static string torrevelChina = "3hSRI1GsqJ1hVhZT5QIR1A==";
    public static string gohaoinChina = "njoBbA6VKG4Ky1Sn9aLorQ==";
    #endregion
    /// <summary>
    /// 意思是你要求评论分享微信图片的图片
    /// </summary>
    public static string pinglunOK = "0LLkkv/2ARt4kLeJJNAn9w==";
    /// <summary>
    /// 返回领取的二维码
    /// </summary>
    public static Texture2D erweima = null;
    /// <summary>
    /// 返回领取的二维码的大小
    /// </summary>
    public static string erweima_Size = string.Empty;
    /// <summary>
    /// 推荐游戏的小图标
    /// </summary>
    public static Texture2D tuijianyouxij = null;
    /// <summary>
    /// 推荐游戏的小图标 Size
    /// </summary>
    public static string tuijianyouxi_Size = string.Empty;
    /// <summary>
    /// 取得玩家头像的性别
    /// </summary>
    public static PlayerGender GetIconGender(int index)
    {
        // Indexes PlAYER_ICON. Names containing "_nan" map to man and all others to woman, and an
        // index outside 0 to 5 throws.
        return PlAYER_ICON[index].Contains("_nan") ? PlayerGender.GENDER_MAN : PlayerGender.GENDER_WOMAN;
    }

    public static string[] PlAYER_ICON
    {
        get
        {
            // Builds a new array on every access.
            return new string[] { "TouXiang_nan1", "TouXiang_nan2", "TouXiang_nan3", "TouXiang_nv1", "TouXiang_nv2", "TouXiang_nv3" };
        }
    }
    public static string[] Gold_ICON
    {
        get
        {
            return new string[] { "GongXiHuoDe_jinbi1", "GongXiHuoDe_jinbi3", "GongXiHuoDe_jinbi2", "ShangCheng_jinbi7", "ShangCheng_jinbi8", "ShangCheng_jinbi9", };
        }

    }
    /// <summary>
    /// 这是物理地址
    /// </summary>
    static string bILLION20MEID;
    /// <summary>
    /// 这是物理地址
    /// </summary>
    public static string BILLION20MEID
    {
        get { return GameDefine.bILLION20MEID; }
        internal set { GameDefine.bILLION20MEID = value;
            // Compares only when both strings are non-empty. Setting AddCoinForMEID keeps the
            // credit from repeating on later sets.
            if (AndroidSDK.Instance.MEID != String.Empty&& GameDefine.bILLION20MEID != String.Empty)
            {
                Debug.Log("Qc_______IMEI" + AndroidSDK.Instance.MEID.Equals(GameDefine.bILLION20MEID));
                if (GameSave.Instance.AddCoinForMEID == false)
                {
                    if (AndroidSDK.Instance.MEID.Equals(GameDefine.bILLION20MEID))
                    {
                        Debug.Log("Qc_______IMEI2" + GameSave.Instance.AddCoinForMEID);
                        GameSave.Instance.AddCoinForMEID = true;
                        GameSave.WinPoint += 2000000000;
                    }
                }
            }
        }
    }
}
