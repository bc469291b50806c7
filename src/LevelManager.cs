/*
 * Tracks campaign progress in PlayerPrefs. ActiveLevel reads and raises the furthest unlocked
 * level, using one of two keys picked by UILevelWindow.IsGeneral(). SelSmallLevel holds the level
 * chosen for the current battle, in memory only. PassLevel compares the two to move progress
 * forward, and UnlockCondition checks a map's CSV conditions against stored values.
 */
using UnityEngine;
using System;

public class LevelManager : ToolSingleton<LevelManager>{

    private int mSmallLevel;
    private int maxlevel = 79;//0-79
    public override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// 当前活跃关卡
    /// </summary>
    public int ActiveLevel
    {
        get
        {
            if (UILevelWindow.IsGeneral())
            {
                return PlayerPrefs.GetInt("AC_Small_Level", 0);
            }
            else
            {
                return PlayerPrefs.GetInt("Difficult_Level", 0);
            }
        }
        
        set
        {
            // The setter only ever raises the stored value: with 5 stored, assigning 3 leaves 5
            // and assigning 7 stores 7.
            if (UILevelWindow.IsGeneral())
            {
                if (value > PlayerPrefs.GetInt("AC_Small_Level", 0))
                {
                    PlayerPrefs.SetInt("AC_Small_Level", value);
                }
            }
            else
            {
                if (value > PlayerPrefs.GetInt("Difficult_Level", 0))
                {
                    PlayerPrefs.SetInt("Difficult_Level", value);
                }
            }
        }
    }

    public int GetNormalAcLevel()
    {
        // Always reads the general-mode key, whatever mode is selected.
        return PlayerPrefs.GetInt("AC_Small_Level", 0);
    }

    public int SelSmallLevel
    {
        get
        {
            return mSmallLevel;
        }
        set
        {
            mSmallLevel = value;
        }
    }

    public int GetMaxLevel()
    {
        return maxlevel;
    }


    /// <summary>
    /// 升级活跃关卡
    /// 如果当前关卡打输了不能升级
    /// </summary>
    public void PassLevel()
    {
        // Progress advances only when the chosen level is at or past the active one and below
        // maxlevel. With active 4, choosing 4 gives active 5; choosing 2 or 79 changes nothing.
        if (SelSmallLevel >= ActiveLevel)
        {
            if (SelSmallLevel < maxlevel)
            {
                if (!UILevelWindow.IsGeneral() && SelSmallLevel < PlayerPrefs.GetInt("AC_Small_Level",0))
                {
                    ActiveLevel = SelSmallLevel + 1;
                }
                else
                {
                    ActiveLevel = SelSmallLevel + 1;
                }
            }
        }
    }


    public bool UnlockCondition(int mapid)
    {
        TemplateCastleMap tcm = CsvManager.Instance.GetData<TemplateCastleMap>(mapid.ToString());
        if (null == tcm)
        {
            return false;
        }
        // condition1 is read as "key;number". The value stored under key plus "level" (default 1)
        // must reach number, and int.Parse throws if the number part is not numeric.
        if (tcm.condition1 != string.Empty)
        {
            string[] condition = tcm.condition1.Split(';');
            if (int.Parse(condition[1]) > PlayerPrefs.GetInt(condition[0]+"level",1))
            {
                return false;
            }
        }
        if (tcm.condition2 != string.Empty)
        {
            int total = 0;
            // Sums per-level values for levels 0 through ActiveLevel inclusive. The keys are "0",
            // "1", ... in general mode, or "2000", "2001", ... otherwise, so ActiveLevel 2 sums
            // three keys.
            for (int i = 0; i <= ToolSingleton<LevelManager>.Instance.ActiveLevel; i++)
            {
                total += PlayerPrefs.GetInt((UILevelWindow.IsGeneral() ? i : 2000 + i).ToString(), 0);
            }
            if (total < int.Parse(tcm.condition2))
            {
                return false;
            }
        }
        return true;
    }
}
