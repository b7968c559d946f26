/*
 * Wraps the ad SDK singleton (InlandSdkTools) in game rules: whether ads exist at all, whether
 * past spending switches them off, and when banners, interstitials and reward videos may show.
 * Initialize loads the ad formats on mobile and starts a one-second coroutine that counts down the
 * cooldown set after a shop reward. Reward results come back through ShowAwardVideoCallBack, which
 * matches the scene string stored by PlayAwardVideo and raises static events. Banners cycle
 * through the shared Scheduler: ShowBanner shows one and schedules HideBanner after 25 seconds,
 * and HideBanner schedules ShowBanner 5 seconds later, until HideBannerAd removes both timers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class GameADManager : SingletonMono<GameADManager>
{

    /// <summary>
    /// Scene string stored by PlayAwardVideo so that the parameterless callbacks can send the
    /// result to the right reward.
    /// </summary>
    private string curShowRewardVideoScene;

    /// <summary>
    /// Guard flag for the lazy cache of IncludeAD. The SDK is asked once, and later SDK-side
    /// changes are not seen for the life of this component.
    /// </summary>
    private bool iniIncludeAD;
    private bool _IncludeAD;
    public bool IncludeAD
    {

        get
        {
            // The first read queries the SDK and caches the answer; every later read returns the
            // cached value.
            if (!iniIncludeAD)
            {
                _IncludeAD = InlandSdkTools.instance.IncludeAD();
                iniIncludeAD = true;
            }
            return _IncludeAD;
        }
    }
    /// <summary>
    /// Same one-time caching as IncludeAD, keyed on the SDK's "incentive_ad_2" switch.
    /// </summary>
    private bool iniIncentiveAd;
    private bool _IncentiveAd;
    public bool IncentiveAd
    {
        get
        {
            if (!iniIncentiveAd)
            {
                _IncentiveAd = InlandSdkTools.instance.ShowState("incentive_ad_2");
                iniIncentiveAd = true;
            }
            return _IncentiveAd;

        }
    }
    public bool HasAwardVideoAD(string eventtype)
    {
        // The event type is not passed on, so readiness is whatever the SDK reports for its reward
        // video.
        return InlandSdkTools.instance.isReadyRewardVideo();
    }
    private int _awardtype_shop;

    /// <summary>
    /// Reports reward video readiness straight from the SDK on each read; unlike IncludeAD it is
    /// not cached.
    /// </summary>
    public bool awardtype_shop
    {
        get
        {
            return InlandSdkTools.instance.isReadyRewardVideo();
        }
    }
    public void UpdateAwardtypeShop()
    {
    }

    private bool CanPlayAD
    {
        get
        {
            return true;
        }
    }
    /// <summary>
    /// 是否移除广告
    /// </summary>
    /// <returns></returns>
    public bool NoAds()
    {
        // Ad removal depends on total spend. Once the accumulated monetary amount reaches
        // NOAD_MONETARY, interstitials are skipped and UpdateBannerState hides the banner.
        return SingleInstance<PurchaserManager>.instance.GetAllMonetary() >= PurchaserManager.NOAD_MONETARY;
    }

    private void OnDisable()
    {
        PurchaserManager.eventUpdateAllMonetary -= Purchaser_eventUpdateBanner;
    }
    private void OnEnable()
    {
        // Subscribed only while enabled, so a purchase that crosses the no-ad threshold updates
        // the banner at once.
        PurchaserManager.eventUpdateAllMonetary += Purchaser_eventUpdateBanner;
    }
    private void Purchaser_eventUpdateBanner()
    {
        UpdateBannerState();
    }

    #region 总广告
    /// <summary>
    /// 初始化广告接口
    /// </summary>
    public void Initialize()
    {
        IniAds(true);
        // The countdown coroutine starts on every platform, even where IniAds returns early
        // without loading ads.
        StartCoroutine(AwardADCountDown());
    }
    public void IniAds(bool isgdpr)
    {
        // Only Android and iOS players preload ads. Elsewhere nothing is loaded and the banner
        // state is left untouched.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer)
        {
            return;
        }
        InlandSdkTools.instance.loadRewardVideo();
        InlandSdkTools.instance.loadInterstitial();
        InlandSdkTools.instance.loadInterstitialVideoAd();

        // Runs after the loads, so a player with at least 6 finished levels who is below the no-ad
        // threshold gets a banner at startup.
        UpdateBannerState();
    }

    #region 奖励视频广告计时器
    /// <summary>
    /// Seconds left before the shop reward video may be offered again. It is set to 600 after a
    /// shop reward and reduced by AwardADCountDown.
    /// </summary>
    private int waitTime;

    IEnumerator AwardADCountDown()
    {
        while (true)
        {
            // A realtime wait keeps the cooldown running whatever Time.timeScale is set to.
            yield return new WaitForSecondsRealtime(1f);
            // Example: after a shop reward waitTime is 600, so it reaches zero after about 600
            // one-second ticks, or ten minutes. The clamp and the refresh happen on that tick.
            if (waitTime > 0)
            {
                waitTime--;
                if (waitTime <= 0)
                {
                    waitTime = 0;

                    UpdateAwardtypeShop();
                }
            }
        }
    }
    public int AwardADWaitTime
    {
        get
        {
            return waitTime;
        }
    }

    #endregion

    #region Banner广告
    /// <summary>
    /// True while the banner cycle is wanted. ShowBanner returns without showing when it is false,
    /// which is how HideBannerAd stops a cycle already in flight.
    /// </summary>
    private bool bannerstate;
    /// <summary>
    /// Together with closeAdTime this gates ShowBanner. At three or more closes no banner shows;
    /// below that, each close adds 60 seconds of backoff, measured from closeAdTime.
    /// </summary>
    private int _bannerCloseCount;
    private float closeAdTime;
    /// <summary>
    /// The eventtype and isbottom arguments are not forwarded; ShowBanner always requests the
    /// "main" banner at the bottom.
    /// </summary>
    public void ShowBannerAd(string eventtype = "main", bool isbottom = true)
    {
        if (!IncludeAD)
        {
            return;
        }
        bannerstate = true;
        ShowBanner();
    }

    public void HideBannerAd()
    {
        InlandSdkTools.instance.HideBannerAd();
        // Removing both pending timers stops the show/hide cycle, so no leftover timer can bring
        // the banner back.
        Scheduler.Instance.RemoveTimer(ShowBanner);
        Scheduler.Instance.RemoveTimer(HideBanner);
        bannerstate = false;
    }
    #endregion

    #region 激励视频广告
    /// <summary>
    /// 播放激励视频
    /// </summary>
    public void ShowAwardVideo(string eventtype)
    {
        if (!IncludeAD)
        {
            return;
        }
        // There is no NoAds check here, so reward videos stay available after the no-ad threshold,
        // unlike interstitials.
        InlandSdkTools.instance.LoadAndShowRewardVideoAD(eventtype);
    }

    /// <summary>
    /// Static events raised by ShowAwardVideoCallBack. Subscribers attach to them globally and must
    /// unsubscribe themselves.
    /// </summary>
    public static event Action eventRestart;
    public static event Action eventShop;

    public static event Action<string> eventAwardVideoCallBack;
    public static event Action<string> eventAwardVideoFailed;
    /// <summary>
    /// 获得激励视频回调
    /// </summary>
    public void ShowAwardVideoCallBack()
    {
        ShowAwardVideoCallBack(curShowRewardVideoScene);
    }
    public void ShowAwardVideoCallBack(string msg)
    {
        // The message is compared with AwardAdType names; any other scene string grants nothing.
        if (msg == AwardAdType.restart.ToString())
        {
            if (eventRestart != null)
            {
                eventRestart();
            }
        }
        else if (msg == AwardAdType.shop.ToString())
        {
            if (eventShop != null)
            {
                eventShop();
            }
            // Beyond any eventShop listeners, the shop reward grants one ball. It then starts the
            // 600-second cooldown, which hides the store gift markers until it expires.
            SingletonMono<ConfigControl>.instance.AddBall(1);

            waitTime = 600;
        }
    }
    /// <summary>
    /// 获得激励视频失败回调
    /// </summary>
    public void ShowAwardVideoFailedCallBack()
    {
        ShowAwardVideoFailedCallBack(curShowRewardVideoScene);
    }
    /// <summary>
    /// 获得激励视频失败回调
    /// </summary>
    /// <param name="msg"></param>
    public void ShowAwardVideoFailedCallBack(string msg)
    {
    }

    #endregion
    #region 插屏广告

    /// <summary>
    /// 加载和显示插屏广告
    /// </summary>
    /// <param name="eventtype"></param>
    public void ShowInterstitial(string eventtype)
    {
        if (!IncludeAD)
        {
            return;
        }
        if (NoAds())
        {
            return;
        }
        InlandSdkTools.instance.LoadAndShowInterstitial(eventtype);
    }

    #endregion

    #region 插屏视频广告
    /// <summary>
    /// 加载和显示插屏视频广告
    /// </summary>
    /// <param name="eventtype"></param>
    public void ShowInterstitialVideoAd(string eventtype)
    {
        if (!IncludeAD)
        {
            return;
        }
        if (NoAds())
        {
            return;
        }
        InlandSdkTools.instance.LoadAndShowInterstitialVideoAd(eventtype);
    }
    #endregion

    /// <summary>
    /// Called at startup, on every monetary change and when the home panel opens. The banner starts
    /// only after at least 6 finished levels, and the bannerstate check stops a second cycle from
    /// being stacked on a running one.
    /// </summary>
    public void UpdateBannerState()
    {
        if (NoAds())
        {
            HideBannerAd();
        }
        else
        {
            if (SingletonMono<ConfigControl>.instance.GetLevelFinish() >= 6 && !bannerstate)
            {
                ShowBannerAd();
            }
        }
    }

    /// <summary>
    /// 可播放奖励视频
    /// </summary>
    public void PlayAwardVideo(string eventtype)
    {
        // In the Windows editor the reward is granted at once, with no ad, so reward flows can be
        // run in the editor.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            ShowAwardVideoCallBack(eventtype);
            return;
        }
        if (HasAwardVideoAD(eventtype))
        {
            // Stored before showing, so the parameterless callbacks can recover which reward to
            // grant.
            curShowRewardVideoScene = eventtype;

            ShowAwardVideo(eventtype);
        }
        else
        {
            // When no video is ready, the call only starts a load. The player gets nothing and
            // must ask again.
            InlandSdkTools.instance.loadRewardVideo();
        }
    }

    #endregion
    public void ADClose(string msg)
    {

    }
    #region 专属

    public int BannerCloseCount
    {
        get
        {
            return _bannerCloseCount;
        }
    }

    public void ShowBanner()
    {
        if (!IncludeAD)
        {
            return;
        }
        if (!bannerstate)
        {
            return;
        }
        // From three recorded closes on, no banner is shown.
        if (_bannerCloseCount >= 3)
        {
            return;
        }
        // Example: with _bannerCloseCount 2 and closeAdTime 100, Time.time 200 is inside the
        // 120-second backoff, so the banner is skipped. With a count of 0 this check never blocks.
        if (Time.time - closeAdTime < _bannerCloseCount * 60)
        {
            bannerstate = true;
            return;
        }
        InlandSdkTools.instance.ShowBannerAd("main", true);
        // A one-shot 25-second timer. HideBanner then schedules the next ShowBanner, which gives a
        // 30-second loop while bannerstate stays true.
        Scheduler.Instance.AddTimer(25f, false, HideBanner);
    }
    public void HideBanner()
    {
        InlandSdkTools.instance.HideBannerAd();
        // A 5-second gap before retrying; the guards in ShowBanner decide whether the banner
        // actually returns.
        Scheduler.Instance.AddTimer(5f, false, ShowBanner);
    }
    #endregion
}
