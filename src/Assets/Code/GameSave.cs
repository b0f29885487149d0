/*
 * Persists player progress in Unity PlayerPrefs, where each property maps to one fixed key and
 * returns its own default until that key is first written. All reads and writes go through the
 * typed helpers at the bottom. Ints and bools are stored as PlayerPrefs ints, while longs, floats
 * and dates are stored as invariant-culture strings. Every setter calls PlayerPrefs.Save at once,
 * so each assignment is flushed separately. Most properties are static, and the lazily created
 * Instance is needed only for AddCoinForMEID.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// 玩家存档,存于PlayerPrefs
/// </summary>
public class GameSave
{
    static GameSave instance;
    public static GameSave Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameSave();
            }
            return instance;
        }
    }

    /// <summary>
    /// 是否已领MEID奖励
    /// </summary>
    public bool AddCoinForMEID
    {
        get { return GetBool("AddCoinForMEID", false); }
        set { SetBool("AddCoinForMEID", value); }
    }

    /// <summary>
    /// 金币
    /// </summary>
    public static long WinPoint
    {
        // Reads 30000 until the first save; because it is stored as a string through SetLong,
        // totals beyond the int range survive a save and reload.
        get { return GetLong("WinPoint", 30000L); }
        set { SetLong("WinPoint", value); }
    }

    /// <summary>
    /// 头像ID
    /// </summary>
    public static int IconID
    {
        get { return GetInt("IconID", 0); }
        set { SetInt("IconID", value); }
    }

    public static int Exp
    {
        get { return GetInt("Exp", 0); }
        set { SetInt("Exp", value); }
    }

    /// <summary>
    /// 中途退出需扣的金币
    /// </summary>
    public static int NeedPay
    {
        get { return GetInt("NeedPay", 0); }
        set { SetInt("NeedPay", value); }
    }

    /// <summary>
    /// 是否首充
    /// </summary>
    public static bool IsFirstPruchase
    {
        get { return GetBool("IsFirstPruchase", false); }
        set { SetBool("IsFirstPruchase", value); }
    }

    public static bool IsFirstGetted
    {
        get { return GetBool("IsFirstGetted", false); }
        set { SetBool("IsFirstGetted", value); }
    }

    /// <summary>
    /// 免费抽奖次数
    /// </summary>
    public static int FreeLuckDraw
    {
        get { return GetInt("FreeLuckDraw", 1); }
        set { SetInt("FreeLuckDraw", value); }
    }

    /// <summary>
    /// 首装输分返还是否已用完
    /// </summary>
    public static bool IsFirstInstall
    {
        get { return GetBool("IsFirstInstall", false); }
        set { SetBool("IsFirstInstall", value); }
    }

    public static int FreeSingleCount
    {
        get { return GetInt("FreeSingleCount", 0); }
        set { SetInt("FreeSingleCount", value); }
    }

    public static DateTime FreeSingleTime
    {
        get { return GetDate("FreeSingleTime"); }
        set { SetDate("FreeSingleTime", value); }
    }

    public static float SingleAddition
    {
        get { return GetFloat("SingleAddition", 0f); }
        set { SetFloat("SingleAddition", value); }
    }

    /// <summary>
    /// 分享时间
    /// </summary>
    public static DateTime GetFenXiangTime
    {
        get { return GetDate("GetFenXiangTime"); }
        set { SetDate("GetFenXiangTime", value); }
    }

    public static int FenXiangCount
    {
        get { return GetInt("FenXiangCount", 0); }
        set { SetInt("FenXiangCount", value); }
    }

    /// <summary>
    /// 签到时间
    /// </summary>
    public static DateTime CheckTime
    {
        get { return GetDate("CheckTime"); }
        set { SetDate("CheckTime", value); }
    }

    public static int CheckCount
    {
        get { return GetInt("CheckCount", 0); }
        set { SetInt("CheckCount", value); }
    }

    public static int BtnCount
    {
        get { return GetInt("BtnCount", 0); }
        set { SetInt("BtnCount", value); }
    }

    public static int ContinuousRewardCount
    {
        get { return GetInt("ContinuousRewardCount", 0); }
        set { SetInt("ContinuousRewardCount", value); }
    }

    /// <summary>
    /// 领救济金时间
    /// </summary>
    public static DateTime RellieveDay
    {
        get { return GetDate("RellieveDay"); }
        set { SetDate("RellieveDay", value); }
    }

    public static int RellieveTime
    {
        get { return GetInt("RellieveTime", 0); }
        set { SetInt("RellieveTime", value); }
    }

    /// <summary>
    /// 是否开启微信公众号
    /// </summary>
    public static bool IsOpenWeiXinGongZhongHao
    {
        // Always returns true without reading any key, and has no setter.
        get { return true; }
    }

    public static DateTime NowWeiXinTime
    {
        get { return GetDate("NowWeiXinTime"); }
        set { SetDate("NowWeiXinTime", value); }
    }

    /// <summary>
    /// 微信公众号名称
    /// </summary>
    public static string WeiXinName
    {
        // Returns null rather than a string when the key was never written, so callers can tell an
        // unset name from a stored one.
        get { return PlayerPrefs.HasKey("WeiXinName") ? PlayerPrefs.GetString("WeiXinName") : null; }
        set
        {
            PlayerPrefs.SetString("WeiXinName", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// 公众号福利周数
    /// </summary>
    public static int NowWeekNumber
    {
        get { return GetInt("NowWeekNumber", 0); }
        set { SetInt("NowWeekNumber", value); }
    }

    public static bool IsGetWeekWeal
    {
        get { return GetBool("IsGetWeekWeal", false); }
        set { SetBool("IsGetWeekWeal", value); }
    }

    static int GetInt(string key, int defaultValue)
    {
        // The HasKey check makes a missing key yield the caller's default instead of PlayerPrefs'
        // own fallback of 0.
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : defaultValue;
    }

    static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    static bool GetBool(string key, bool defaultValue)
    {
        // The default is passed through as 1 or 0, so an unset key with default true reads 1 and
        // returns true; any stored value other than 1 reads false.
        return GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    static void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }

    static long GetLong(string key, long defaultValue)
    {
        // long.Parse throws FormatException if the stored text is not an integer, for example when
        // the same key was written as an int.
        return PlayerPrefs.HasKey(key) ? long.Parse(PlayerPrefs.GetString(key)) : defaultValue;
    }

    static void SetLong(string key, long value)
    {
        // Invariant culture keeps the text free of locale-specific formatting, so 30000 is stored
        // as "30000" and parses back unchanged.
        PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }

    static float GetFloat(string key, float defaultValue)
    {
        // Parses with the same invariant culture that SetFloat writes with, so "1.5" reads as 1.5
        // on any device locale.
        return PlayerPrefs.HasKey(key) ? float.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture) : defaultValue;
    }

    static void SetFloat(string key, float value)
    {
        // The "R" round-trip format writes enough digits for float.Parse to return exactly the
        // saved value.
        PlayerPrefs.SetString(key, value.ToString("R", CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 未存时为DateTime.MinValue
    /// </summary>
    static DateTime GetDate(string key)
    {
        // Only ticks are stored, so the DateTimeKind is lost and every date comes back as
        // Unspecified; an unset key gives MinValue's 0 ticks.
        return new DateTime(GetLong(key, DateTime.MinValue.Ticks));
    }

    static void SetDate(string key, DateTime value)
    {
        SetLong(key, value.Ticks);
    }
}
