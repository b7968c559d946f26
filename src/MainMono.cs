/*
 * Bootstraps the game from one scene object: it starts ads and purchases, opens the first panel,
 * pre-reads level pass counts and the ball count, may offer a login-interval award, and starts
 * music. Its Update also drives the shared Scheduler, so the banner timers in GameADManager
 * advance only while this component runs. Timed interstitial videos are scheduled with Invoke and
 * reschedule themselves, and a realtime coroutine refreshes the time-based ball refill every
 * second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// MonoBehaviour组件
public class MainMono : MonoBehaviour {
    public PanelName FirstPanel = PanelName.HomePanel;

    private string soundname = "Armor";

    private string key_FirstOpen = "key_FirstOpen";
    private void Start()
    {
        // From here on, only errors reach the log.
        Debug.unityLogger.filterLogType = LogType.Error;
        SingletonMono<GameADManager>.instance.Initialize();
        SingleInstance<PurchaserManager>.instance.Initialize();
        SingletonMono<UIPanelManager>.instance.OpenPanel(FirstPanel);

        //屏蔽休眠
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        GameType gametype;
        LevelConfigType type;
        // Reads the pass count for every game type and for both level config types, 0 and 1. The
        // results are discarded, so the calls matter only for what they do inside ConfigControl.
        for (int i = 0; i < (int)GameType.Count; i++)
        {
            gametype = (GameType)i;
            for (int m = 0; m < 2; m++)
            {
                type = (LevelConfigType)m;
                SingletonMono<ConfigControl>.instance.GetPassNum(gametype, type);
            }
        }

        // A login interval of 3 or more opens the award panel. SaveLoginTime runs after the check,
        // so the check uses the previous login time.
        if (SingletonMono<ConfigControl>.instance.GetLoginTimeInterval() >= 3)
        {
            SingletonMono<UIPanelManager>.instance.OpenPanel(PanelName.AwardPanel, string.Empty, SingletonMono<LanguageManager>.instance.GetTextById("40"), SingletonMono<LanguageManager>.instance.GetTextById("39"), AwardType.LoginInterval);
        }
        SingletonMono<ConfigControl>.instance.SaveLoginTime();

        Application.targetFrameRate = 60;

        SingletonMono<ConfigControl>.instance.GetBallNum();

        SingletonMono<SoundManager>.instance.PlayMusic(soundname);

        // On first launch the first timed ad waits an extra 300 seconds, 420 or 540 instead of 120
        // or 240.
        if (!PlayerPrefs.HasKey(key_FirstOpen))
        {
            Invoke("OpenAds", openAdTime+300);
            PlayerPrefs.SetInt(key_FirstOpen, 1);
        }
        else
        {
            Invoke("OpenAds", openAdTime);
        }
        // Loads the ColorData prefab under the "/Main" object after a 0.2-second delay.
        Invoke("CreateColorData", 0.2f);

        StartCoroutine(UpdateBallTime());
    }

    // Update is called once per frame
    void Update () {
        // Timers added through Scheduler.AddTimer advance only through this call.
        Scheduler.Instance.Update();
    }

    void CreateColorData()
    {
        GameObject objprefab = Resources.Load<GameObject>("Prefab/ColorData");
        AppConst.CreateObject(GameObject.Find("/Main").transform, objprefab);
    }

    [ContextMenu("ClearData")]
    public void ClearData()
    {
        PlayerPrefs.DeleteAll();
    }

    [ContextMenu("AddBall")]
    public void AddBall()
    {
        SingletonMono<ConfigControl>.instance.AddBall(3);
    }

    private void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            // Half a second after resuming, a pending return from the market shows tip text 30
            // once and clears the flag.
            Invoke("IsGotoMarket", 0.5f);
        }
    }

    void IsGotoMarket()
    {
        if (InlandSdkTools.instance.IsGotoMarket)
        {
            InlandSdkTools.instance.IsGotoMarket = false;
            SingletonMono<UIPanelManager>.instance.OpenTipPanel(UITips.TipsType.Ok, null, SingletonMono<LanguageManager>.instance.GetTextById("30"));
        }
    }

    private void OpenAds()
    {
        // No interstitial is shown while the game panel is open, but the next attempt is always
        // rescheduled, so the loop never stops.
        if (!SingletonMono<UIPanelManager>.instance.PanelIsOpen(PanelName.GamePanel))
        {
            SingletonMono<GameADManager>.instance.ShowInterstitialVideoAd(InterstitialVideoAdType.timing.ToString());
        }

        Invoke("OpenAds", openAdTime);
    }

    int openAdTime
    {
        get
        {
            // A continuous-login count above 3 doubles the interval from 120 to 240 seconds.
            if (SingletonMono<ConfigControl>.instance.GetLoginTimeContinuousForAD() > 3)
            {
                return 240;
            }
            else
            {
                return 120;
            }
        }
    }


    IEnumerator UpdateBallTime()
    {
        while (true)
        {
            // A realtime wait keeps the refill ticking regardless of Time.timeScale.
            yield return new WaitForSecondsRealtime(1f);

            SingletonMono<ConfigControl>.instance.UpdateBallByTime();
        }
    }
}
