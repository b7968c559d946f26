/*
 * Singleton entry point for level configs and saved player progress. Each circle config method
 * first calls IniCircleConfig, which loads the eight mode-and-difficulty JSON archives on first
 * use and keeps them; each progress method first calls IniPlayerData, which creates one PlayerData
 * and loads it from PlayerPrefs, then forwards the call. Level results and volume changes are
 * saved at once, and the volume also goes straight to the SoundManager layers. A PlayerPrefs flag
 * together with eventUpdateRate tracks whether the market prompt was used.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ConfigControl : SingletonMono<ConfigControl>
{
	/// <summary>
	/// Each field caches one archive; a field still null after loading is tried again on the next
	/// call, since the checks only test for null.
	/// </summary>
	CircleConfig ClassicConf = null;
	CircleConfig ClassicHardConf = null;
	CircleConfig TerminationConf = null;
	CircleConfig TerminationHardConf = null;
	CircleConfig ExpansionConf = null;
    CircleConfig ExpansionHardConf = null;
    CircleConfig RoundConf = null;
    CircleConfig RoundHardConf = null;
    PlayerData playerData = null;
	void IniCircleConfig()
	{
		Config.BaseArchive<CircleConfig>.SetAutoWriteSingle(false);
		if (ClassicConf == null)
		{
			ClassicConf = Config.BaseArchive<CircleConfig>.LoadArchiveJson ("ClassicConfig");
		}
		if (TerminationConf == null)
		{
			TerminationConf = Config.BaseArchive<CircleConfig>.LoadArchiveJson ("TerminationConfig");
		}
		if (ExpansionConf == null)
		{
			ExpansionConf = Config.BaseArchive<CircleConfig>.LoadArchiveJson("ExpansionConfig");
		}
        if (RoundConf == null)
        {
            RoundConf = Config.BaseArchive<CircleConfig>.LoadArchiveJson("RoundConfig");
        }
        if (ClassicHardConf == null)
		{
			ClassicHardConf = Config.BaseArchive<CircleConfig>.LoadArchiveJson ("ClassicHardConfig");
		}
		if (TerminationHardConf == null)
		{
			TerminationHardConf = Config.BaseArchive<CircleConfig>.LoadArchiveJson ("TerminationHardConfig");
		}
		if (ExpansionHardConf == null)
		{
			ExpansionHardConf = Config.BaseArchive<CircleConfig>.LoadArchiveJson("ExpansionHardConfig");
		}
        if (RoundHardConf == null)
        {
            RoundHardConf = Config.BaseArchive<CircleConfig>.LoadArchiveJson("RoundHardConfig");
        }
    }
	/// <summary>
	/// Any configtype other than Nomal is treated as hard. Unknown game types return null, as does
	/// a config file that failed to load.
	/// </summary>
	public CircleData GetCircleValueByLevelId(GameType gtype, LevelConfigType configtype, string val)
	{
		IniCircleConfig ();
		switch (gtype)
		{
		case GameType.CLASSIC:
			if (configtype == LevelConfigType.Nomal)
			{
				return ClassicConf.GetValueById (val);
			}
			else
			{
				return ClassicHardConf.GetValueById (val);
			}
		case GameType.TERMINATION:
			if (configtype == LevelConfigType.Nomal)
			{
				return TerminationConf.GetValueById (val);
			}
			else
			{
				return TerminationHardConf.GetValueById (val);
			}
		case GameType.EXPANSION:
			if (configtype == LevelConfigType.Nomal)
			{
				return ExpansionConf.GetValueById (val);
			}
			else
			{
				return ExpansionHardConf.GetValueById (val);
			}
            case GameType.ROUND:
                if (configtype == LevelConfigType.Nomal)
                {
                    return RoundConf.GetValueById(val);
                }
                else
                {
                    return RoundHardConf.GetValueById(val);
                }
            default:
			break;
		}
		return null;
	}

	/// <summary>
	/// Same routing as GetCircleValueByLevelId, but returns a copy of every entry in the chosen
	/// archive; an unknown game type gives null.
	/// </summary>
	public List<CircleData> GetCircleValue(GameType gtype, LevelConfigType configtype)
	{
		IniCircleConfig ();
		switch (gtype)
		{
		case GameType.CLASSIC:
			if (configtype == LevelConfigType.Nomal)
			{
				return ClassicConf.GetAllValue ();
			}
			else
			{
				return ClassicHardConf.GetAllValue ();
			}
		case GameType.TERMINATION:
			if (configtype == LevelConfigType.Nomal)
			{
				return TerminationConf.GetAllValue ();
			}
			else
			{
				return TerminationHardConf.GetAllValue ();
			}
		case GameType.EXPANSION:
			if (configtype == LevelConfigType.Nomal)
			{
				return ExpansionConf.GetAllValue ();
			}
			else
			{
				return ExpansionHardConf.GetAllValue ();
			}
            case GameType.ROUND:
                if (configtype == LevelConfigType.Nomal)
                {
                    return RoundConf.GetAllValue();
                }
                else
                {
                    return RoundHardConf.GetAllValue();
                }
            default:
			break;
		}
		return null;
	}
		
	/// <summary>
	/// PlayerData is built and loaded only once per instance; later calls reuse it, and in-memory
	/// changes reach PlayerPrefs only when a method saves them.
	/// </summary>
	void IniPlayerData()
	{
		if (playerData == null)
		{
			playerData = new PlayerData ();
			playerData.LoadData ();
		}
	}
	/// <summary>
	/// True once the level index has been recorded as passed in that mode and difficulty.
	/// </summary>
	public bool GetLevelState(GameType gametype, LevelConfigType conftype, int levelidx)
	{
		IniPlayerData ();
		return playerData.GetLevelState (gametype,conftype, levelidx);
	}
	public int GetLevelUsetime(GameType gametype, LevelConfigType conftype, int levelidx)
	{
		IniPlayerData ();
		return playerData.GetLevelUsetime (gametype, conftype, levelidx);
	}
	/// <summary>
	/// Records the pass, keeping the best time, then writes all progress to PlayerPrefs right away.
	/// </summary>
	public void SetLevelState(GameType gametype, LevelConfigType conftype, int levelidx, int usetime)
	{
		IniPlayerData ();
		playerData.SetPassLevel (gametype,conftype, levelidx, usetime);
		playerData.SaveData ();
	}
	/// <summary>
	/// Increments a finished-level counter kept directly in PlayerPrefs.
	/// </summary>
	public void LevelFinish()
	{
		IniPlayerData ();
		playerData.LevelFinish ();
	}
	public int GetLevelFinish()
	{
		IniPlayerData ();
		return playerData.GetLevelFinish ();
	}
	/// <summary>
	/// Returns the highest passed level index, or 0 when none.
	/// </summary>
	public int GetLastPassLevel(GameType gametype, LevelConfigType conftype)
	{
		IniPlayerData ();
		return playerData.GetLastPassLevel (gametype,conftype);
	}
	/// <summary>
	/// Updates the daily login streak and stores the current time as the last login.
	/// </summary>
	public void SaveLoginTime()
	{
		IniPlayerData ();
		playerData.SaveLoginTime ();
	}
	/// <summary>
	/// Whole days since the last login, or 0 if none was ever saved.
	/// </summary>
	public int GetLoginTimeInterval()
	{
		IniPlayerData ();
		return playerData.GetLoginTimeInterval ();
	}
	public int GetLoginTimeContinuousForAD()
	{
		IniPlayerData ();
		return playerData.GetLoginTimeContinuousForAD ();
	}
	public void ResetLoginTimeContinuousForAD()
	{
		IniPlayerData ();
		playerData.ResetLoginTimeContinuousForAD ();
	}
	/// <summary>
	/// Reads a stored PlayerPrefs flag; false until HaveNoAds has written one.
	/// </summary>
	public bool NoAds()
	{
		IniPlayerData ();
		return playerData.NoAds ();
	}
	public void HaveNoAds(bool state)
	{
		IniPlayerData ();
		playerData.HaveNoAds (state);
	}
	public int GetPassNum(GameType gametype, LevelConfigType conftype)
	{
		IniPlayerData ();
		return playerData.GetPassNum (gametype, conftype);
	}

    public float GetVolume()
    {
        IniPlayerData();
        return playerData.Volume;
    }
    /// <summary>
    /// Balls are earned in timed steps each day; this says whether another step is still open.
    /// </summary>
    public bool CanGetBall()
    {
        IniPlayerData();
        return playerData.CanGetBall();
    }
    public int GetNeedTime()
    {
        IniPlayerData();
        return playerData.GetNeedTime();
    }
    public int GetBallNum()
    {
        IniPlayerData();
        return playerData.GetCurBallNum();
    }
    /// <summary>
    /// Counts the current step down by one tick and records the time.
    /// </summary>
    public void UpdateBallByTime()
    {
        IniPlayerData();
        playerData.UpdateBallByTime();
    }
    /// <summary>
    /// Grants the current step's balls only if its countdown has reached zero.
    /// </summary>
    public void GetDayGift()
    {
        IniPlayerData();
        playerData.GetDayGift();
    }
    /// <summary>
    /// Adds the ball count of the purchase product whose id matches; an unknown id adds nothing.
    /// </summary>
    public void AddBallByProductId(string productid)
    {
        IniPlayerData();
        playerData.AddBallByProductId(productid);
    }
    /// <summary>
    /// The effect shows the number of balls given.
    /// </summary>
    public void AddBall(int num)
    {
        IniPlayerData();
        playerData.AddBall(num);
        SingletonMono<GetItemsEffct>.instance.ShowEffect(num);
    }
    /// <summary>
    /// Spends one ball; returns false, with no change, when none are left.
    /// </summary>
    public bool SubBall()
    {
        IniPlayerData();
        return playerData.SubBall();
    }
    public static event Action eventUpdateRate;
    /// <summary>
    /// True only while the SDK allows the market and SetGotoMarket has not yet stored its flag.
    /// </summary>
    public bool GetGotoMarket()
    {
        return InlandSdkTools.instance.ShowMarket() && !PlayerPrefs.HasKey(key_GotoMarket);
    }
    private string key_GotoMarket = "key_GotoMarket";
    /// <summary>
    /// Sets the flag permanently in PlayerPrefs, then raises eventUpdateRate when anything is
    /// subscribed.
    /// </summary>
    public void SetGotoMarket()
    {
        PlayerPrefs.SetInt(key_GotoMarket, 1);
        if (eventUpdateRate != null)
        {
            eventUpdateRate.Invoke();
        }
    }
    /// <summary>
    /// Volume is all or nothing here: 1 or 0, applied to the sound layers before being saved.
    /// </summary>
    public void OpenVolume()
    {
        IniPlayerData();
        playerData.Volume = 1;
        UpdateVolume();
        playerData.SaveData();
    }
    public void CloseVolume()
    {
        IniPlayerData();
        playerData.Volume = 0;
        UpdateVolume();
        playerData.SaveData();
    }
    /// <summary>
    /// Applies the same stored volume to each of the sound layers 0 to 4.
    /// </summary>
    public void UpdateVolume()
    {
        IniPlayerData();
        var volume = playerData.Volume;
        SingletonMono<SoundManager>.instance.SetVolumeByLayer(0, volume);
        SingletonMono<SoundManager>.instance.SetVolumeByLayer(1, volume);
        SingletonMono<SoundManager>.instance.SetVolumeByLayer(3, volume);
        SingletonMono<SoundManager>.instance.SetVolumeByLayer(2, volume);
        SingletonMono<SoundManager>.instance.SetVolumeByLayer(4, volume);
    }
    /// <summary>
    /// On Android, loads the path through WWW and passes its text, or an empty string if the
    /// request has not finished, to func; on any other platform the coroutine ends at once and func
    /// is never called.
    /// </summary>
    IEnumerator ReadAndroid(string path,Action<string> func)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            WWW www = new WWW(path);
            yield return www;
            string json = string.Empty;
            if (www.isDone)
            {
                json = www.text;
            }
            if (func != null)
            {
                func(json);
            }
            yield return 0;
        }
    }
}
