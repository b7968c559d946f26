/*
 * Bridges the game to the host Android activity. Each public call first makes sure a handle to
 * Unity's current activity is cached, then invokes a Java method of the same or a similar name on
 * it and returns that method's result unchanged. The component is a lazily created singleton, and
 * its Awake also calls Initialize, which invokes the Java Initialize. Wrappers cover account and
 * policy, analytics events, payments, ads, remote config and social links. A second set of public
 * methods takes a single string, such as OnPurchaseSuccess, and forwards it to GameADManager,
 * PurchaserManager or ConfigControl.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class InlandSdkTools : MonoBehaviour
{
    /// <summary>
    /// Cached singleton, set by Awake or by the instance getter, whichever runs first.
    /// </summary>
    private static InlandSdkTools m_Instance = null;
    public static InlandSdkTools instance
    {
        get
        {
            // Lookup order: reuse the cached component, else find any active one in the loaded
            // scenes, else create a new object named InlandSdk.
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(InlandSdkTools)) as InlandSdkTools;

                if (m_Instance == null)
                {
                    // Under a Main object the new one becomes its child. Unity lets only root
                    // objects be marked DontDestroyOnLoad, so in this branch its lifetime follows
                    // Main.
                    if (GameObject.Find("Main") != null)
                    {
                        // Adding the component runs its Awake at once, while m_Instance is still
                        // null. Awake therefore stores this and calls Initialize before this
                        // assignment stores the same component again.
                        m_Instance = new GameObject(typeof(InlandSdkTools).ToString(), typeof(InlandSdkTools))
                            .GetComponent<InlandSdkTools>();
                        m_Instance.transform.parent = GameObject.Find("Main").transform;
                        m_Instance.gameObject.name = "InlandSdk";
                    }
                    else
                    {
                        // Without Main the object stays a scene root and is kept across scene
                        // loads.
                        m_Instance = new GameObject(typeof(InlandSdkTools).ToString(), typeof(InlandSdkTools))
                            .GetComponent<InlandSdkTools>();
                        m_Instance.gameObject.name = "InlandSdk";
                        DontDestroyOnLoad(m_Instance.gameObject);
                    }
                }
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// jc is the UnityPlayer Java class and jo is its static currentActivity. Every SDK call below
    /// goes through jo, so both stay null until IniAnroid runs.
    /// </summary>
    private AndroidJavaClass jc;
    private AndroidJavaObject jo;

    void Awake()
    {
        // A later duplicate does not replace the stored instance, but it still reaches Initialize
        // below, so the Java Initialize runs once per Awake of any copy.
        if (m_Instance == null)
        {
            m_Instance = this;
        }

        Initialize();
    }

    /// <summary>
    /// Public, so it can be called again, and each call invokes the Java Initialize again.
    /// </summary>
    public void Initialize()
    {
        IniAnroid();
        jo.Call("Initialize");
    }

    private void IniAnroid()
    {
        // The activity is fetched only once. This null check makes repeat calls cheap, which is
        // why every wrapper starts with IniAnroid and works even when called before Awake.
        if (jo == null)
        {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    public bool isSupportBindAccount()
    {
        // Account and privacy-policy wrappers. Boolean and string results are the Java method's
        // return value, read fresh on each call.
        IniAnroid();
        return jo.Call<bool>("isSupportBindAccount");
    }

    public void BindAccount()
    {
        IniAnroid();
        jo.Call("BindAccount");
    }

    public void login()
    {
        IniAnroid();
        jo.Call("login");
    }

    public string GetChannelName()
    {
        IniAnroid();
        return jo.Call<string>("getChannelName");
    }

    public void ShowPrivacyPolicy()
    {
        IniAnroid();
        jo.Call("showPrivacyPolicy");
    }

    public bool isAgreePolicy()
    {
        IniAnroid();
        return jo.Call<bool>("isAgreePolicy");
    }

    public void setIsCustomPolicy(bool isCustomPolicy)
    {
        IniAnroid();
        // The flag is passed as a Java boolean argument. setAgreePolicy below passes its flag the
        // same way.
        jo.Call("setIsCustomPolicy", isCustomPolicy);
    }

    public void setAgreePolicy(bool isAgree)
    {
        IniAnroid();
        jo.Call("setAgreePolicy", isAgree);
    }

    public void showUserProtocolDetail()
    {
        IniAnroid();
        jo.Call("showUserProtocolDetail");
    }

    public void showPrivacyPolicyDetail()
    {
        IniAnroid();
        jo.Call("showPrivacyPolicyDetail");
    }

    public string getUserProtocolUrl()
    {           
        IniAnroid();
        return jo.Call<string>("getUserProtocolUrl");
    }

    public string getPrivacyPolicyUrl()
    {
        IniAnroid();
        return jo.Call<string>("getPrivacyPolicyUrl");
    }

    public bool isRealNameCertification()
    {
        IniAnroid();
        return jo.Call<bool>("isRealNameCertification");          
    }

    public void realNameCertification()
    {
        IniAnroid();
        jo.Call("realNameCertification");
    }

    public int getAge()
    {
        IniAnroid();
        // Age is whatever the Java side returns; no range check is done here.
        return jo.Call<int>("getAge");
    }

    public bool isSupportGameLaunchPrivilege()
    {
        IniAnroid();
        return jo.Call<bool>("isSupportGameLaunchPrivilege");
    }

    public void addGameCenterLaunchListener()
    {
        IniAnroid();
        jo.Call("addGameCenterLaunchListener");
    }

    public void launchGameCenter()
    {
        IniAnroid();
        jo.Call("launchGameCenter");  
    }

    public void LevelStart(string lvid, string scene)
    {
        IniAnroid();
        // Level analytics. The C# names differ from the Java ones (LevelStart calls startLevel,
        // LevelGiveUp giveUpLevel and so on), so renaming a wrapper must keep its Java string.
        jo.Call("startLevel", lvid, scene);
    }

    public void LevelGiveUp(string lvid)
    {
        IniAnroid();
        jo.Call("giveUpLevel", lvid);
    }

    public void LevelFail(string lvid)
    {
        IniAnroid();
        jo.Call("failLevel", lvid);
    }

    public void LevelFinish(string lvid)
    {
        IniAnroid();
        jo.Call("finishLevel", lvid);
    }

    public void OnUnlockLevel(string levelId)
    {
        IniAnroid();
        jo.Call("OnUnlockLevel", levelId);
    }

    public void SetPlayingGame(bool state)
    {
        IniAnroid();
        jo.Call("SetPlayingGame", state);
    }

    public void OnUnlockStage(string stage)
    {
        IniAnroid();
        jo.Call("OnUnlockStage", stage);
    }

    public void OnRoundNum(int num)
    {
        IniAnroid();
        jo.Call("OnRoundNum", num);
    }

    public void OnPlayerLevel(int level)
    {
        IniAnroid();
        jo.Call("OnPlayerLevel", level);
    }

    public void CustomEvent(string eventid)
    {
        IniAnroid();
        jo.Call("CustomEvent", eventid);
    }

    public void CustomEventMap(string eventid, string key, string val)
    {
        IniAnroid();
        jo.Call("CustomEventMap", eventid, key, val);
    }

    public void CustomEventMapString(string eventid, string val_str)
    {
        IniAnroid();
        jo.Call("CustomEventMapString", eventid, val_str);
    }

    /// <summary>
    /// All seven values travel as strings. Omitted ones are sent as empty strings, so the Java
    /// method always receives seven arguments in this fixed order.
    /// </summary>
    public void CustomEventObject(string eventid,
                                  string val_str = "",
                                  string val_int = "",
                                  string val_long = "",
                                  string val_float = "",
                                  string val_double = "",
                                  string val_short = "")
    {
        IniAnroid();
        jo.Call("CustomEventObject", eventid, val_str, val_int, val_long, val_float, val_double, val_short);
    }

    public void RewardBtnShow(string eventType)
    {
        IniAnroid();
        jo.Call("RewardBtnShow", eventType);
    }

    public void RewardBtnClick(string eventType)
    {
        IniAnroid();
        jo.Call("RewardBtnClick", eventType);
    }

    private DateTime curdateTime;
    public void GetStandardTime()
    {
        IniAnroid();
        // The Java side returns milliseconds since 1970. The converted DateTime is kept in
        // curdateTime, and the method returns nothing.
        curdateTime = MillisecondsToDateTime(jo.Call<long>("getStandardTime"));
    }       

    public  DateTime NowTime
    {
        get 
        {
            // Reads the device's local clock directly, independent of curdateTime.
            return DateTime.Now;
        }
    }

    /// <summary>
    /// Seconds from the 1970 epoch, truncated to whole seconds by the cast. For example, a dt one
    /// day after the epoch gives 86400. Any exception is logged and 0 is returned.
    /// </summary>
    private  ulong GetTimeStamp(DateTime dt)
    {
        ulong timeStamp = 0;
        try
        {
            DateTime dateStart = new DateTime(1970, 1, 1);
            timeStamp = (ulong)new TimeSpan(dt.Ticks - dateStart.Ticks).TotalSeconds;
        }
        catch (Exception exc)
        {
            Debug.Log(exc);
        }
        return timeStamp;
    }

    private DateTime MillisecondsToDateTime(long dtVal)
    {
        // Adds the count to a DateTime of Kind Unspecified at the 1970 epoch, so 86,400,000 gives
        // exactly one day past it. No time-zone conversion is applied.
        return new DateTime(1970, 1, 1).AddMilliseconds( dtVal );
    }

    public bool isTestEnv()
    {
        IniAnroid();
        return jo.Call<bool>("isTestEnv");
    }

    public void LeisureGameSubject()
    {
        IniAnroid();
        jo.Call("LeisureGameSubject");
    }

    public void ExitSDK()
    {
        IniAnroid();
        jo.Call("exit");
    }

    /// <summary>
    /// Set before opening the market and cleared only by GotoMarketCallBack, so it reads true while
    /// a market visit is pending.
    /// </summary>
    public bool IsGotoMarket = false;
    public void GotoMarket()
    {
        IsGotoMarket = true;
        IniAnroid();
        jo.Call("gotoMarket");
    }

    public void GameFourum()
    {
        IniAnroid();
        jo.Call("GameForum");
    }

    public void GameRecommend()
    {
        IniAnroid();
        jo.Call("GameRecommend");
    }

    public void Share(string sharecontent)  
    {
        IniAnroid();
        // Share, phone, clipboard and chat wrappers pass their argument straight through.
        // CopyContent and skipQQChat return the Java boolean.
        jo.Call("share", sharecontent);
    }

    public void CallPhone(string phonenumber)
    {
        IniAnroid();
        jo.Call("callPhone", phonenumber);
    }

    public bool CopyContent(string content)
    {
        IniAnroid();
        return jo.Call<bool>("copyContent", content);
    }

    public bool skipQQChat(string number)
    {
        IniAnroid();
        return jo.Call<bool>("skipQQChat", number);
    }

    public bool joinQQGroup(string qqgroup)
    {
        IniAnroid();
        jo.Call("joinQQGroup", qqgroup);
        return false;
    }

    public void skipWeiChat(string content)
    {
        IniAnroid();
        jo.Call("skipWeiChat", content);
    }

    public void showUserCenter()
    {
        IniAnroid();
        jo.Call("showUserCenter");
    }

    public string getZeusSdkVersionName()
    {
        IniAnroid();
        return jo.Call<string>("getZeusSdkVersionName");
    }

    public int getZeusSdkVersionCode()
    {
        IniAnroid();
        return jo.Call<int>("getZeusSdkVersionCode");
    }

    /// <summary>
    /// showState, showBuy and showMarket are switches read from the Java side on every call, not
    /// cached.
    /// </summary>
    public bool ShowState(string key)
    {
        IniAnroid();
        return jo.Call<bool>("showState", key);
    }

    public bool ShowBuy()
    {
        IniAnroid();
        return jo.Call<bool>("showBuy");
    }

    public bool ShowMarket()
    {
        IniAnroid();
        return jo.Call<bool>("showMarket");
    }

    /// <summary>
    /// Both overloads call useCDKEY. Unity resolves the Java method by argument signature, so the
    /// one-string and two-string forms are separate Java methods.
    /// </summary>
    public void UseCDKEY(string code)
    {
        IniAnroid();
        jo.Call("useCDKEY", code);
    }

    public void UseCDKEY(string code, string extra)
    {
        IniAnroid();
        jo.Call("useCDKEY", code, extra);
    }

    public void GetGiftBagList(string roleid, string serverid)
    {
          IniAnroid();
        jo.Call("GetGiftBagList", roleid, serverid);
    }

    public void GiveGold(string aid, int num)
    {
        IniAnroid();
        jo.Call("GiveGold", aid, num);
    }

    public void BuyProduct(Product product)
    {
        IniAnroid();
        // Sends price, id, name, description and category in this order.
        // PurchaserManager.BuyProductID sets its buying flag before calling this.
        jo.Call("pay", product.price, product.productId, product.productName, product.productDesc, product.productCategory);
    }

    /// <summary>
    /// PurchaserManager passes true here for goods granted through CheckPayCallBack and false for a
    /// fresh purchase success.
    /// </summary>
    public void reportOrderComplete(string productId, bool isReOrder)
    {
        IniAnroid();
        jo.Call("reportOrderComplete", productId, isReOrder);
    }

    public float GetPayAmount()
    {
        IniAnroid();
        // Backs PurchaserManager.GetAllMonetary. GetNoAdAmount below backs NOAD_MONETARY, and both
        // values are read from Java each time.
        return jo.Call<float>("getPayAmount");
    }

    public float GetNoAdAmount()
    {
        IniAnroid();
        return jo.Call<float>("getNoAdAmount");
    }

    public void CheckPay()
    {
        IniAnroid();
        jo.Call("checkPay");
    }

    public void SetBlockAd(bool isBlockAd, bool isBlockSplashAd)
    {
        IniAnroid();
        // Same Java name as the one-argument overload; the two- and one-boolean signatures select
        // different Java methods.
        jo.Call("SetBlockAd", isBlockAd, isBlockSplashAd);
    }

    public void SetBlockAd(bool isBlockAd)
    {
        IniAnroid();
        jo.Call("SetBlockAd", isBlockAd);
    }

    //****************************************Ad*****************************************

    public bool IncludeAD()
    {
        // Ad section. Readiness checks return the Java boolean at call time, and load, show and
        // load-and-show are separate Java methods, so an ad can be loaded ahead of showing it.
        IniAnroid();
        return jo.Call<bool>("includeAD");
    }

    public bool ShowAdTip()
    {
        IniAnroid();
        return jo.Call<bool>("showADTip");
    }

    public bool isReadyNative()
    {
        IniAnroid();
        return jo.Call<bool>("isReadyNative");
    }

    public void loadNative()
    {
        IniAnroid();
        jo.Call("loadNative");
    }

    public void ShowNativeAd(string eventType, int x, int y, int w, int h) 
    {
        IniAnroid();
        // Position and size are passed as given, with no unit conversion or bounds check on the C#
        // side.
        jo.Call("showNativeAd", eventType, x, y, w, h); 
    }

    public void HideNativeAd()
    {
        IniAnroid();
        jo.Call("hideNativeAd");
    }

    public void ShowBannerAd(string eventtype = "main", bool isbottom = true)
    {
        IniAnroid();
        // isbottom only chooses which Java method runs, openBannerADBottom or openBannerADTop.
        // eventtype defaults to main.
        if (isbottom)
        {
            jo.Call("openBannerADBottom", eventtype);
        }
        else
        {
            jo.Call("openBannerADTop", eventtype);
        }
    }

    public void HideBannerAd()
    {
        IniAnroid();
        jo.Call("closeBannerAD");
    }

    public bool isReadyInterstitial()
    {
        IniAnroid();
        return jo.Call<bool>("isReadyInterstitial");
    }

    public void loadInterstitial()
    {
        IniAnroid();
        jo.Call("loadInterstitial");
    }

    public void ShowInterstitial(string eventtype)
    {
        IniAnroid();
        jo.Call("showInterstitialAD", eventtype);
    }

    public void LoadAndShowInterstitial(string eventtype)
    {
        IniAnroid();
        jo.Call("loadAndShowInterstitialAD", eventtype);
    }

    public bool isReadyInterstitialVideoAd()
    {
        IniAnroid();
        return jo.Call<bool>("isReadyInterstitialVideoAd"); 
    }

    public void loadInterstitialVideoAd()
    {
        IniAnroid();
        jo.Call("loadInterstitialVideoAd"); 
    }

    public void ShowInterstitialVideoAd(string eventtype)
    {
        IniAnroid();
        jo.Call("showInterstitialVideoAd", eventtype); 
    }

    public void LoadAndShowInterstitialVideoAd(string eventtype)
    {
        IniAnroid();
        jo.Call("loadAndShowInterstitialVideoAd", eventtype);
    }

    public bool isReadyRewardVideo()
    {
        IniAnroid();
        return jo.Call<bool>("isReadyRewardVideo");
    }

    public void loadRewardVideo()
    {
        IniAnroid();
        jo.Call("loadRewardVideo");
    }

    public void ShowRewardVideoAD(string scene)
    {
        IniAnroid();
        jo.Call("showRewardVideoAD", scene);
    }

    public void LoadAndShowRewardVideoAD(string scene) 
    {
        IniAnroid();
        jo.Call("loadAndShowRewardVideoAD", scene);
    }

    public void showSplash(string eventtype)
    {        
        IniAnroid();
        jo.Call("showSplash", eventtype);          
    }

    public void ShowAwardVideoCallBack(string msg)
    {

        // msg is ignored, and only the event is forwarded to GameADManager; the failed variant
        // below does the same.
        SingletonMono<GameADManager>.instance.ShowAwardVideoCallBack();
    }


    public void ShowAwardVideoFailedCallBack(string msg)
    {
        SingletonMono<GameADManager>.instance.ShowAwardVideoFailedCallBack();
    }

    public void ShareCallBack(string productId)
    {

    }

    public void CheckPayCallBack(string productId)
    {
        // These purchase and redemption receivers keep no state here and pass the string straight
        // to PurchaserManager.
        SingleInstance<PurchaserManager>.instance.CheckPayCallBack(productId);
    }

    public void OnPurchaseSuccess(string productId)
    {
        SingleInstance<PurchaserManager>.instance.OnPurchaseSuccess(productId);
    }

    public void OnPurchaseFailed(string msg)
    {
        SingleInstance<PurchaserManager>.instance.OnPurchaseFailed(msg);
    }

    public void UseRedemptionSuccess(string productId)
    {
        SingleInstance<PurchaserManager>.instance.UseRedemptionSuccess(productId);
    }

    public void UseRedemptionFailed(string msg)
    {
        SingleInstance<PurchaserManager>.instance.UseRedemptionFailed(msg);
    }

    public void GotoMarketCallBack(string productId)
    {
        // Clears the pending flag first, then grants balls for the product id and tells
        // ConfigControl the market visit happened.
        IsGotoMarket = false;
        SingletonMono<ConfigControl>.instance.AddBallByProductId(productId);

        SingletonMono<ConfigControl>.instance.SetGotoMarket();
    }

    public string GetConfigString(string key)
    {
        IniAnroid();
        // Remote config getters. Each typed getter calls its own Java method with the same key,
        // and no value is cached on the C# side.
        return jo.Call<string>("GetConfigString", key);
    }

    public int GetConfigInt(string key)
    {
        IniAnroid();
        return jo.Call<int>("GetConfigInt", key);
    }

    public long GetConfigLong(string key)
    {
        IniAnroid();
        return jo.Call<long>("GetConfigLong", key);
    }

    public float GetConfigFloat(string key)
    {
        IniAnroid();
        return jo.Call<float>("GetConfigFloat", key);
    }

    public double GetConfigDouble(string key)
    {
        IniAnroid();
        return jo.Call<double>("GetConfigDouble", key);
    }

    public bool GetConfigBoolean(string key)
    {
        IniAnroid();
        return jo.Call<bool>("GetConfigBoolean", key);
    }

    public void cashOut()
    {

    }

    public void queryCashOutHistoryList()
    {

    }

    public void queryCashOutOrderResult()
    {

    }

    public void addOnCashOutStateListener()
    {

    }

    public void showCashOutUI()
    {

    }

    /// <summary>
    /// Maps checked text to the caller's callback. Checking the same text again replaces the
    /// earlier callback, because the indexer overwrites an existing key.
    /// </summary>
    private Dictionary<string, Action<string,bool> > CheckNickNameDic = new   Dictionary<string, Action<string, bool>>();
    public void SensitiveWordsCheckNickName(string content,Action<string, bool> func)
    {
        CheckNickNameDic[content] = func;

        IniAnroid();
        jo.Call("sensitiveWordsCheckNickName",content);

    }

    public void sensitiveWordsCheckNickNameCallBackSuccess(string content)
    {
        // Both result receivers only log the text with a fixed prefix and do not look into
        // CheckNickNameDic.
        Debug.Log("文字判断成功" + content);
    }

    public void sensitiveWordsCheckNickNameCallBackFailed(string content)
    {
        Debug.Log("文字判断失败" + content);
    }
}
