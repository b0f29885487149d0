/*
 * Keeps the player's point results in PlayerPrefs through a singleton. Each RecordWinRate call
 * appends the change to an underscore-separated list of recent results and adds it to the win or
 * lose total. When nothing is saved, the recent list reads as one loss of BEGINNER_WINRATE_POINT
 * and the lose total defaults to the same value, so a new player's ratios start at zero. Every
 * write is saved straight away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class GameWinRateRecord
{
    static GameWinRateRecord instance;
    public static GameWinRateRecord Instance
    {
        get {
            if (instance == null)
            {
                instance = new GameWinRateRecord();
            }
            return instance;
        }
    }

    public void RecordWinRate(long Change)
    {
        SetLatelyWinRateRecord(Change);
        SetAllWinRateRecord(Change);
    }

    public List<long> GetLatelyWinRateRecord()
    {
        // Entries are parsed as int, so any that fail, including values beyond int range, are
        // dropped.
        string[] parts = PlayerPrefs.GetString("LatelyWinRateRecord", (-GameDefine.BEGINNER_WINRATE_POINT).ToString()).Split('_');
        List<long> val = new List<long>();
        for (int i = 0; i < parts.Length; i++)
        {
            string it = parts[i];
            int parsed ;
            if (int.TryParse(it , out parsed))
            {
                val.Add(parsed);
            }
        }
        return val;
    }
    void SetLatelyWinRateRecord(long Change)
    {
        string record = string.Empty;

        List<long> changes = GetLatelyWinRateRecord();
        changes.Add(Change);
        // Keeps only the newest LATELY_WINRATE_COUNT entries. With 15 stored plus the new one,
        // that makes 16, so iMax is 15 and copying starts at index 1.
        for (int i = 0, iMax = Mathf.Min(GameDefine.LATELY_WINRATE_COUNT , changes.Count); i < iMax; i++)
        {
            if (i > 0)
            {
                record += "_";
            }
            record += changes[changes.Count - iMax + i];
        }
        PlayerPrefs.SetString("LatelyWinRateRecord", record);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// 歷史玩家贏得的總分
    /// </summary>
    public long RecordWin
    {
        get { return long.Parse( PlayerPrefs.GetString("RecordWin", 0.ToString())); }
        set
        {
            // Caps the win total at one billion and takes the excess off the lose total. For
            // example, 999,999,000 + 5,000 stores 1,000,000,000 and lowers lose by 4,000.
            if (value > 1000000000)
            {
                PlayerPrefs.SetString("RecordWin", 1000000000.ToString());
                RecordLose -= value - 1000000000;
            }
            else
            {
                PlayerPrefs.SetString("RecordWin", value.ToString());
            }
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// 歷史玩家輸掉的總分
    /// </summary>
    public long RecordLose
    {
        get { return long.Parse( PlayerPrefs.GetString("RecordLose", GameDefine.BEGINNER_WINRATE_POINT.ToString())); }
        private set
        {
            // Mirrors the win cap: any excess loss beyond one billion is taken off the win total.
            if (value > 1000000000)
            {
                PlayerPrefs.SetString("RecordLose", 1000000000.ToString());
                RecordWin -= value - 1000000000;
            }
            else
            {
                PlayerPrefs.SetString("RecordLose", value.ToString());
            }
            PlayerPrefs.Save();
        }
    }
    void SetAllWinRateRecord(long change)
    {
        // A zero change goes to the lose branch and adds nothing.
        if (change > 0)
        {
            RecordWin += change;
        }
        else
        {
            RecordLose -= change;
        }
    }
}
