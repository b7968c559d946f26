/*
 * Player progress kept in PlayerPrefs: eight dictionaries, one per game mode and difficulty, map
 * each passed level index to its best completion time and are stored as text such as "3_45,5_0".
 * Alongside them it tracks volume, the ball balance, a finished-level counter, a no-ads flag and a
 * login streak. Balls are also earned through daily timed steps: UpdateBallByTime counts the
 * current step down, GetDayGift pays it out once it reaches zero, and the step index, remaining
 * count and last update time are saved apart from SaveData. LoadData must run first so saved
 * values replace the defaults.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Config;
using Data;

[Serializable]
public class PlayerData
{
	public Dictionary<int,int> Classic_Nomal = new Dictionary<int, int>();
	public Dictionary<int,int> Classic_Hard = new Dictionary<int, int>();
	public Dictionary<int,int> Termination_Nomal = new Dictionary<int, int>();
	public Dictionary<int,int> Termination_Hard = new Dictionary<int, int>();
    public Dictionary<int, int> Expansion_Nomal = new Dictionary<int, int>();
    public Dictionary<int, int> Expansion_Hard = new Dictionary<int, int>();
    public Dictionary<int, int> Round_Nomal = new Dictionary<int, int>();
    public Dictionary<int, int> Round_Hard = new Dictionary<int, int>();
    public float Volume = 1;
    /// <summary>
    /// Volume defaults to 1 until LoadData reads the stored value.
    /// </summary>
    public PlayerData()
    {
        Volume = 1;
        Classic_Nomal = new Dictionary<int, int>();
        Classic_Hard = new Dictionary<int, int>();
        Termination_Nomal = new Dictionary<int, int>();
        Termination_Nomal = new Dictionary<int, int>();
        Expansion_Nomal = new Dictionary<int, int>();
        Expansion_Hard = new Dictionary<int, int>();
        Round_Nomal = new Dictionary<int, int>();
        Round_Hard = new Dictionary<int, int>();
    }
    public bool GetLevelState(GameType gametype, LevelConfigType conftype, int levelidx)
    {
        var levelidxdatas = GetDataList(gametype, conftype);
        if (levelidxdatas != null)
        {
            // A level counts as passed as soon as its index is a key, even with a stored time of
            // 0.
            return levelidxdatas.ContainsKey(levelidx);
        }
        return false;
    }
    public int GetLevelUsetime(GameType gametype, LevelConfigType conftype, int levelidx)
    {
        var levelidxdatas = GetDataList(gametype, conftype);
        if (levelidxdatas != null && levelidxdatas.ContainsKey(levelidx))
        {
            return levelidxdatas[levelidx];
        }
        return 0;
    }
    /// <summary>
    /// The first pass stores usetime as given, even 0. A later pass replaces the time only if
    /// usetime is positive and the old time is 0 or larger: stored 50 with 40 gives 40, with 60
    /// stays 50, and stored 0 with 70 gives 70.
    /// </summary>
    public void SetPassLevel(GameType gametype, LevelConfigType conftype, int levelidx, int usetime)
    {
        var levelidxdatas = GetDataList(gametype, conftype);
        if (levelidxdatas != null && !levelidxdatas.ContainsKey(levelidx))
        {
            levelidxdatas.Add(levelidx, usetime);
        }
        else
        {
            if (usetime > 0)
            {
                var oldtime = levelidxdatas[levelidx];
                if (oldtime == 0 || usetime < oldtime)
                {
                    levelidxdatas[levelidx] = usetime;
                }
            }
        }
    }
    /// <summary>
    /// Largest passed index, so keys {1, 3, 2} give 3; an empty set, or only keys below 1, gives 0.
    /// </summary>
    public int GetLastPassLevel(GameType gametype, LevelConfigType conftype)
    {
        var levelidxdatas = GetDataList(gametype, conftype);
        if (levelidxdatas.Count <= 0)
        {
            return 0;
        }
        int maxidx = 0;
        foreach (var item in levelidxdatas)
        {
            if (item.Key > maxidx)
            {
                maxidx = item.Key;
            }
        }
        return maxidx;
    }
    public int GetPassNum(GameType gametype, LevelConfigType conftype)
    {
        var levelidxdatas = GetDataList(gametype, conftype);
        return (levelidxdatas.Count);
    }

    /// <summary>
    /// Any conftype other than Nomal selects the Hard dictionary. An unknown game type gets a new
    /// empty dictionary that is not kept, so it reads as empty and anything written to it is lost.
    /// </summary>
    private Dictionary<int, int> GetDataList(GameType gametype, LevelConfigType conftype) 
    {
		Dictionary<int, int> levelidxdatas = new Dictionary<int, int>();
        switch (gametype)
        {
            case GameType.CLASSIC:
                if (conftype == LevelConfigType.Nomal)
                {
                    levelidxdatas = Classic_Nomal;
                }
                else
                {
                    levelidxdatas = Classic_Hard;
                }
                break;
            case GameType.TERMINATION:
                if (conftype == LevelConfigType.Nomal)
                {
                    levelidxdatas = Termination_Nomal;
                }
                else
                {
                    levelidxdatas = Termination_Hard;
                }
                break;
            case GameType.EXPANSION:
                if (conftype == LevelConfigType.Nomal)
                {
                    levelidxdatas = Expansion_Nomal;
                }
                else
                {
                    levelidxdatas = Expansion_Hard;
                }
                break;
            case GameType.ROUND:
                if (conftype == LevelConfigType.Nomal)
                {
                    levelidxdatas = Round_Nomal;
                }
                else
                {
                    levelidxdatas = Round_Hard;
                }
                break;
            default:
                break;
		}
		return levelidxdatas;
    }
    /// <summary>
    /// The flag is stored as bool.ToString text ("True" or "False"), which bool.Parse reads back.
    /// </summary>
    public bool NoAds()
    {
        if (!PlayerPrefs.HasKey("NoAds"))
        {
            return false;
        }
        return bool.Parse(PlayerPrefs.GetString("NoAds"));
    }
    public void HaveNoAds(bool state)
    {
        PlayerPrefs.SetString("NoAds", state.ToString());

    }
    /// <summary>
    /// Missing string keys come back empty and parse to empty dictionaries, and a missing BallNum
    /// reads as 0. The Volume key is seeded with the default first so GetFloat does not fall back
    /// to 0 on a fresh install.
    /// </summary>
    public void LoadData()
    {
        if (!PlayerPrefs.HasKey("Volume"))
        {
            PlayerPrefs.SetFloat("Volume", Volume);
        }
        Volume = PlayerPrefs.GetFloat("Volume");
        Classic_Nomal = SetData(PlayerPrefs.GetString("Classic_Nomal"));
        Classic_Hard = SetData(PlayerPrefs.GetString("Classic_Hard"));

        Termination_Nomal = SetData(PlayerPrefs.GetString("Termination_Nomal"));
        Termination_Hard = SetData(PlayerPrefs.GetString("Termination_Hard"));

        Expansion_Nomal = SetData(PlayerPrefs.GetString("Expansion_Nomal"));
        Expansion_Hard = SetData(PlayerPrefs.GetString("Expansion_Hard"));

        Round_Nomal = SetData(PlayerPrefs.GetString("Round_Nomal"));
        Round_Hard = SetData(PlayerPrefs.GetString("Round_Hard"));
        ball_num = PlayerPrefs.GetInt("BallNum");
        lastLoginTime = PlayerPrefs.GetString("lastLoginTime");
        // Runs last so the ball countdown is restored, or set up for the first time, after the
        // balance is loaded.
        GetBallProgress();
    }
    /// <summary>
    /// Writes volume, level times and ball balance; the login time and the ball countdown are saved
    /// by their own methods.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetFloat("Volume", Volume);
        PlayerPrefs.SetString("Classic_Nomal", TurnString(Classic_Nomal));
        PlayerPrefs.SetString("Classic_Hard", TurnString(Classic_Hard));

        PlayerPrefs.SetString("Termination_Nomal", TurnString(Termination_Nomal));
        PlayerPrefs.SetString("Termination_Hard", TurnString(Termination_Hard));

        PlayerPrefs.SetString("Expansion_Nomal", TurnString(Expansion_Nomal));
        PlayerPrefs.SetString("Expansion_Hard", TurnString(Expansion_Hard));

        PlayerPrefs.SetString("Round_Nomal", TurnString(Round_Nomal));
        PlayerPrefs.SetString("Round_Hard", TurnString(Round_Hard));
        PlayerPrefs.SetInt("BallNum", ball_num);
    }

    public string lastLoginTime = string.Empty;
    /// <summary>
    /// The streak grows only when today is exactly one calendar day after the last login; a second
    /// login on the same day leaves it as it is, and a longer gap resets it to 0.
    /// </summary>
    public void SaveLoginTime()
    {
        if (lastLoginTime == string.Empty)
        {
            AddLoginTimeContinuousForAD();
        }
        else
        {
            DateTime oldtime = Convert.ToDateTime(lastLoginTime);
            if (InlandSdkTools.instance.NowTime.Date == oldtime.Date.AddDays(1))
            {
                AddLoginTimeContinuousForAD();
            }
            else if (InlandSdkTools.instance.NowTime.Date != oldtime.Date)
            {
                ResetLoginTimeContinuousForAD();
            }
        }
        // Only PlayerPrefs is updated here; the lastLoginTime field keeps the value read in
        // LoadData, so GetLoginTimeInterval still measures from the previous login until the next
        // load.
        PlayerPrefs.SetString("lastLoginTime", InlandSdkTools.instance.NowTime.ToString());
    }
    public string key_LevelFinish = "key_LevelFinish";
    string key_ContinuousForAD = "key_ContinuousForAD";
    public int ball_num = 0;
    /// <summary>
    /// Parallel tables for the daily steps: step i needs GetBallTime[i] ticks and then grants
    /// GetBallNum[i] balls, so the first step waits 300 ticks for 1 ball.
    /// </summary>
    int[] GetBallTime = new int[] { 300, 600, 900, 300, 600 };
    int[] GetBallNum = new int[] { 1, 2, 3, 2, 4 };
    int _getballidx = 0;
    int GetBallNeedTime=0;
    /// <summary>
    /// Text of the time of the last countdown update; empty means the ball system has never been
    /// set up, which IsFirst checks.
    /// </summary>
    public string ball_addtime = string.Empty;
    void SaveBallProgress()
    {
        PlayerPrefs.SetInt("GetBallIdx", GetBallIdx);
        PlayerPrefs.SetInt("GetBallNeedTime", GetBallNeedTime);
        PlayerPrefs.SetString("BallTime", ball_addtime);
    }
    /// <summary>
    /// The index is restored before the remaining count because setting GetBallIdx reloads the full
    /// time for that step; the other order would lose the saved countdown.
    /// </summary>
    void GetBallProgress()
    {
        if (PlayerPrefs.HasKey("GetBallIdx"))
        {
            GetBallIdx = PlayerPrefs.GetInt("GetBallIdx");
            GetBallNeedTime = PlayerPrefs.GetInt("GetBallNeedTime");
            ball_addtime = PlayerPrefs.GetString("BallTime");
        }
        else
        {
            IsFirst();
        }
    }




    /// <summary>
    /// Counts whole days, truncated: 1.9 days since the last login gives 1.
    /// </summary>
    public int GetLoginTimeInterval()
    {
        if (lastLoginTime == string.Empty)
        {
            return 0;
        }
        DateTime oldtime = Convert.ToDateTime(lastLoginTime);
        return (int)(InlandSdkTools.instance.NowTime - oldtime).TotalDays;
    }
    public void LevelFinish()
    {
        PlayerPrefs.SetInt(key_LevelFinish, GetLevelFinish() + 1);

    }
    public int GetLevelFinish()
    {
        return PlayerPrefs.GetInt(key_LevelFinish);
    }
    public int GetLoginTimeContinuousForAD()
    {
        return PlayerPrefs.GetInt(key_ContinuousForAD);
    }
    public void ResetLoginTimeContinuousForAD()
    {
        PlayerPrefs.SetInt(key_ContinuousForAD, 0);
    }
    void AddLoginTimeContinuousForAD()
    {
        PlayerPrefs.SetInt(key_ContinuousForAD, GetLoginTimeContinuousForAD() + 1);
    }
    /// <summary>
    /// Parses "3_45,5_0" into {3: 45, 5: 0}; an entry without '_' gets time 0. Empty text gives an
    /// empty dictionary, and a non-numeric piece or a repeated index throws.
    /// </summary>
    private Dictionary<int, int> SetData(string data)
    {
        Dictionary<int, int> levels = new Dictionary<int, int>();
        if (data != string.Empty)
        {
            var ldatas = data.Split(',');
            for (int i = 0; i < ldatas.Length; i++)
            {
                var arrs = ldatas[i].Split('_');
                int idx = int.Parse(arrs[0]);
                int val = 0;
                if (arrs.Length >= 2)
                {
                    val = int.Parse(arrs[1]);
                }
                levels.Add(idx, val);
            }
        }
        return levels;
    }
    /// <summary>
    /// Inverse of SetData: entries joined as key_value with commas only between them, and an empty
    /// dictionary gives empty text.
    /// </summary>
    private string TurnString(Dictionary<int, int> data)
    {
        string val = string.Empty;
        int i = 0;
        foreach (var item in data)
        {
            val += string.Format("{0}_{1}",item.Key,item.Value);
            if (i < data.Count - 1)
            {
                val += ",";
            }
                i++;
            }
        return val;
    }
    public int GetCurBallNum()
    {
        IsFirst();
        return ball_num;
    }
    public static event Action eventUpdateGetBallTime;
    /// <summary>
    /// One call counts down one tick. The step index goes back to 0 when the date
    /// changes, which also restores the countdown.
    /// </summary>
    public void UpdateBallByTime()
    {
        // IsFirst makes sure ball_addtime holds a time before it is parsed.
        IsFirst();
        if (Convert.ToDateTime(ball_addtime).Date != InlandSdkTools.instance.NowTime.Date)
        {
            GetBallIdx = 0;
        }
        // With no step left the event is still raised, but nothing is counted or saved.
        if (!CanGetBall())
        {
            if (eventUpdateGetBallTime != null)
            {
                eventUpdateGetBallTime.Invoke();
            }
            return;
        }
        if (IsRewardtime())
        {
            GetBallNeedTime -= 2;
        }
        else
        {
            GetBallNeedTime--;
        }
        ball_addtime = InlandSdkTools.instance.NowTime.ToString();
        SaveBallProgress();
        if (eventUpdateGetBallTime != null)
        {
            eventUpdateGetBallTime.Invoke();
        }
    }
    /// <summary>
    /// Calls with the countdown above zero only refresh the stored time and raise the event. Once
    /// it has reached zero, the current step's balls are added and the index moves on, whose setter
    /// loads the next wait: at step 0 this grants 1 ball and sets the countdown to 600.
    /// </summary>
    public void GetDayGift()
    {
        if (CanGetBall())
        {
            if (GetBallNeedTime <= 0)
            {
                AddBall(GetBallNum[GetBallIdx]);
                SingletonMono<GetItemsEffct>.instance.ShowEffect(GetBallNum[GetBallIdx]);
                GetBallIdx += 1;
            }
            ball_addtime = InlandSdkTools.instance.NowTime.ToString();
            SaveBallProgress();
            if (eventUpdateGetBallTime != null)
            {
                eventUpdateGetBallTime.Invoke();
            }
        }
       
    }
    /// <summary>
    /// In reward time ticks count double, so the remaining count is halved and rounded up: 301
    /// gives 151.
    /// </summary>
    public int GetNeedTime()
    {
        if (IsRewardtime())
        {
            return (GetBallNeedTime+1) / 2;
        }
        return GetBallNeedTime;
    }
    /// <summary>
    /// Outside reward time only the first three steps are open, so at most 1 + 2 + 3 = 6 balls are
    /// earned before the index is reset; in reward time all five steps are open.
    /// </summary>
    public bool CanGetBall()
    {
        if (IsRewardtime())
        {
            if (GetBallIdx >= GetBallTime.Length)
            {
                return false;
            }
        }
        else
        {
            if (GetBallIdx >= 3)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// The getter runs IsFirst so progress is set up before the index is read; the setter loads the
    /// step's full time only while the index is inside the table, leaving the countdown alone past
    /// the last step.
    /// </summary>
    int GetBallIdx
    {
        get
        {
            IsFirst();
            return _getballidx;
        }
        set
        {
            _getballidx = value;
            if (_getballidx < GetBallTime.Length)
            {
                GetBallNeedTime = GetBallTime[_getballidx];
            }
        }
    }
    public static bool IsRewardtime()
    {
        return false;
    }
    /// <summary>
    /// Looks the id up among the PurchaserManager products and adds the first match's count with
    /// its effect; an unknown id does nothing.
    /// </summary>
    public void AddBallByProductId(string productId)
    {
        Product[] ps = SingleInstance<PurchaserManager>.instance.GetAllProduct();
        for (int i = 0; i < ps.Length; i++)
        {
            if (productId == ps[i].productId)
            {
                AddBall(ps[i].num);
                SingletonMono<GetItemsEffct>.instance.ShowEffect(ps[i].num);
                break;
            }
        }
    }
    /// <summary>
    /// The balance is capped at 99999; each change raises eventUpdateBall and saves.
    /// </summary>
    public void AddBall(int num)
    {
        ball_num += num;
        if (ball_num > 99999)
        {
            ball_num = 99999;
        }
        if (eventUpdateBall != null)
        {
            eventUpdateBall.Invoke();
        }
        SaveData();
    }
    public static event Action eventUpdateBall;
    public bool SubBall()
    {
        if (ball_num <= 0)
        {
            return false;
        }
        ball_num -= 1;
        if (eventUpdateBall != null)
        {
            eventUpdateBall.Invoke();
        }
        SaveData();
        return true;
    }

    /// <summary>
    /// Runs its body only while ball_addtime is empty: it sets step 0, saves the balance through
    /// AddBall(0) and stamps the current time, so while that time stays set later calls do nothing.
    /// </summary>
    void IsFirst()
    {
        if (ball_addtime == string.Empty)
        {
            GetBallIdx = 0;
            AddBall(0);
            ball_addtime = InlandSdkTools.instance.NowTime.ToString();
            SaveBallProgress();
        }
    }
}
