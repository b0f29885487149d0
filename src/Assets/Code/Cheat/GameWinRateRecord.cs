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
        string[] Temp = PlayerPrefs.GetString("LatelyWinRateRecord", (-GameDefine.BEGINNER_WINRATE_POINT).ToString()).Split('_');
        List<long> val = new List<long>();
        for (int i = 0; i < Temp.Length; i++)
        {
            string it = Temp[i];
            int temp ;
            if (int.TryParse(it , out temp))
            {
                val.Add(temp);
            }
        }
        return val;
    }
    void SetLatelyWinRateRecord(long Change)
    {
        string Temp = string.Empty;

        List<long> temp = GetLatelyWinRateRecord();
        temp.Add(Change);
        for (int i = 0, iMax = Mathf.Min(GameDefine.LATELY_WINRATE_COUNT , temp.Count); i < iMax; i++)
        {
            if (i > 0)
            {
                Temp += "_";
            }
            Temp += temp[temp.Count - iMax + i];
        }
        PlayerPrefs.SetString("LatelyWinRateRecord", Temp);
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
