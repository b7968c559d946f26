/*
 * Checks game rules against the classes that hold them: saved best times, ball counts, gift steps
 * and login streaks, per-mode level configs, arc drawing limits, tip layouts, ad gating, timers,
 * level unlocking and purchase payout. Each test seeds PlayerPrefs or static state. It then either
 * calls a class directly or starts the game through the inherited World helpers, where Run takes
 * scripted steps such as waits and clicks. Results are read back through Find, Sdk and Lang.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, with their branches and error paths.
/// </summary>
public class RuleTests : World
{
    [Fact]
    public void PlayerData_BestTimesAndTheirText()
    {
        // A saved entry is "level_time" joined by commas; the bare "5" is expected to load as
        // passed with time 0.
        PlayerPrefs.SetString("Classic_Nomal", "3_42,5");
        var data = new PlayerData();
        data.LoadData();
        Assert.Equal(42, data.GetLevelUsetime(GameType.CLASSIC, LevelConfigType.Nomal, 3));
        Assert.True(data.GetLevelState(GameType.CLASSIC, LevelConfigType.Nomal, 5));
        Assert.Equal(0, data.GetLevelUsetime(GameType.CLASSIC, LevelConfigType.Nomal, 5));
        // A slower time of 60 leaves the best of 42 in place, while 20 replaces it.
        data.SetPassLevel(GameType.CLASSIC, LevelConfigType.Nomal, 3, 60);
        Assert.Equal(42, data.GetLevelUsetime(GameType.CLASSIC, LevelConfigType.Nomal, 3));
        data.SetPassLevel(GameType.CLASSIC, LevelConfigType.Nomal, 3, 20);
        Assert.Equal(20, data.GetLevelUsetime(GameType.CLASSIC, LevelConfigType.Nomal, 3));
        data.SaveData();
        // Level 5 is written back with its time of 0 as "5_0", so saving always emits the full
        // "level_time" form.
        Assert.Equal("3_20,5_0", PlayerPrefs.GetString("Classic_Nomal"));
        // The prefs written above remain, so only this malformed Hard entry, whose items lack the
        // underscore and time, makes loading throw ArgumentException.
        PlayerPrefs.SetString("Classic_Hard", "1,1");
        Assert.Throws<ArgumentException>(() => new PlayerData().LoadData());
    }

    [Fact]
    public void PlayerData_BallsNeverBelowZero()
    {
        var data = new PlayerData();
        // With no balls, SubBall reports failure instead of going negative, and the count stays 0.
        Assert.False(data.SubBall());
        Assert.Equal(0, data.GetCurBallNum());
    }

    [Fact]
    public void PlayerData_GiftStepsStartAgainOnANewDay()
    {
        // Seeds gift index 3, a need time of 0 and a last gift time of yesterday, so the loaded
        // state is stale.
        PlayerPrefs.SetInt("GetBallIdx", 3);
        PlayerPrefs.SetInt("GetBallNeedTime", 0);
        PlayerPrefs.SetString("BallTime", DateTime.Now.AddDays(-1).ToString());
        var data = new PlayerData();
        data.LoadData();
        // Loading alone does not reset the gift steps; UpdateBallByTime sees the new day, makes a
        // gift available again and sets the expected need time of 299.
        Assert.False(data.CanGetBall());
        data.UpdateBallByTime();
        Assert.True(data.CanGetBall());
        Assert.Equal(299, data.GetNeedTime());
    }

    [Fact]
    public void PlayerData_LoginIntervalAndCount()
    {
        var data = new PlayerData();
        // The first save with no earlier login gives a streak of 1.
        data.SaveLoginTime();
        Assert.Equal(1, data.GetLoginTimeContinuousForAD());
        data.lastLoginTime = DateTime.Now.AddDays(-1).ToString();
        data.SaveLoginTime();
        Assert.Equal(2, data.GetLoginTimeContinuousForAD());
        // A second login on the same day leaves the streak at 2.
        data.lastLoginTime = DateTime.Now.ToString();
        data.SaveLoginTime();
        Assert.Equal(2, data.GetLoginTimeContinuousForAD());
        // 2.5 days ago counts as an interval of 2 whole days, and that gap resets the streak to 0
        // on save.
        data.lastLoginTime = DateTime.Now.AddDays(-2.5).ToString();
        Assert.Equal(2, data.GetLoginTimeInterval());
        data.SaveLoginTime();
        Assert.Equal(0, data.GetLoginTimeContinuousForAD());
    }

    [Fact]
    public void MainMono_LongLoginStreakSpacesTimedAds()
    {
        // A streak of 3, with the last login yesterday, leaves no timed interstitial through the
        // first 240 seconds; the test expects one at second 241.
        PlayerPrefs.SetInt("key_FirstOpen", 1);
        PlayerPrefs.SetInt("key_ContinuousForAD", 3);
        PlayerPrefs.SetString("lastLoginTime", DateTime.Now.AddDays(-1).ToString());
        Start();
        Assert.DoesNotContain("loadAndShowInterstitialVideoAd", Run("wait 240"));
        Assert.Contains("sdk: loadAndShowInterstitialVideoAd(timing)", Run("wait 1"));
    }

    [Fact]
    public void Config_EachModeAndDifficultyHasItsOwnData()
    {
        for (int i = 0; i < 8; i++)
        {
            // i runs 0 to 7: i / 2 picks the mode and i % 2 the difficulty. For example, i = 3
            // gives mode 1 Hard, read from the mode name followed by "HardConfig.json".
            GameType gt = (GameType)(i / 2);
            LevelConfigType ct = (LevelConfigType)(i % 2);
            // Turns an enum name such as "CLASSIC" into "Classic" to match the file name.
            string mode = gt.ToString().Substring(0, 1) + gt.ToString().Substring(1).ToLower();
            string file = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Config", mode + (i % 2 == 1 ? "Hard" : "") + "Config.json"));
            // Each "id" key in the JSON file must yield one circle entry.
            Assert.Equal(Regex.Matches(file, "\"id\"").Count, Config.GetCircleValue(gt, ct).Count);
            // Marks level i + 1 passed in this pair only. The second loop then finds exactly one
            // pass and that level as the last pass, so no pair shares state.
            Config.SetLevelState(gt, ct, i + 1, 0);
        }
        for (int i = 0; i < 8; i++)
        {
            Assert.Equal(1, Config.GetPassNum((GameType)(i / 2), (LevelConfigType)(i % 2)));
            Assert.Equal(i + 1, Config.GetLastPassLevel((GameType)(i / 2), (LevelConfigType)(i % 2)));
        }
        // GameType.Count lies past the real modes, so lookups return null and setting a level
        // state is ignored. An unknown level id also gives null.
        Assert.Null(Config.GetCircleValue(GameType.Count, LevelConfigType.Nomal));
        Assert.Null(Config.GetCircleValueByLevelId(GameType.Count, LevelConfigType.Hard, "1"));
        Assert.Null(Config.GetCircleValueByLevelId(GameType.CLASSIC, LevelConfigType.Hard, "99"));
        Config.SetLevelState(GameType.Count, LevelConfigType.Nomal, 1, 0);
        Assert.False(Config.GetLevelState(GameType.Count, LevelConfigType.Nomal, 1));
    }

    [Fact]
    public void CircleConfig_HitsAndArcIndexes()
    {
        // Empty and non-numeric hit entries parse as 0.
        var data = new CircleData { c_3_hit = "1,,x,3", c_3_speed = 2.5f };
        Assert.Equal(new[] { 1, 0, 0, 3 }, CircleConfig.GetCircleByIdx(data, 3).hitnum);
        // Indexes 0 and 6 fall outside the circle range and give an empty arc.
        foreach (int idx in new[] { 0, 6 })
        {
            ArcData arc = CircleConfig.GetCircleByIdx(data, idx);
            Assert.Equal(0, arc.speed);
            Assert.Null(arc.hitnum);
        }
        // Index 1, whose fields are left unset here, is expected to throw NullReferenceException.
        Assert.Throws<NullReferenceException>(() => CircleConfig.GetCircleByIdx(data, 1));
    }

    [Fact]
    public void ArcImage_Clamps()
    {
        // Gives the component a two-element image_boundary array.
        PlayerLoop.arrayLengths["ArcImage.image_boundary"] = 2;
        ArcImage arc = new GameObject("arc").AddComponent<ArcImage>();
        arc.islight = true;
        // When islight is set, the second boundary is expected at 180 for a rotation of 200. It is
        // also expected at 180 for a rotation of 90, with the first boundary still shown.
        arc.SetValue(new Sprite(), 0.5f, null, new Vector3(0, 0, 200), true);
        Assert.Equal(180, arc.image_boundary[1].transform.localEulerAngles.z);
        arc.SetValue(new Sprite(), 0.0005f, null, new Vector3(0, 0, 90), true);
        Assert.Equal(180, arc.image_boundary[1].transform.localEulerAngles.z);
        Assert.True(arc.image_boundary[0].gameObject.activeSelf);
        arc.islight = false;
        arc.SetValue(new Sprite(), 0.5f, null, new Vector3(0, 0, 100), true);
        Assert.Equal(100, arc.image_boundary[1].transform.localEulerAngles.z);
        // A fill of 0.001 is raised to the floor of 0.005, and false hides the first boundary.
        arc.SetValue(new Sprite(), 0.001f, null, new Vector3(0, 0, 100), false);
        Assert.Equal(0.005f, arc.image_arc.fillAmount);
        Assert.False(arc.image_boundary[0].gameObject.activeSelf);
        arc.image_boundary[0].gameObject.SetActive(true);
        // A full fill hides the first boundary even when true is passed.
        arc.SetValue(new Sprite(), 1, null, new Vector3(0, 0, 100), true);
        Assert.False(arc.image_boundary[0].gameObject.activeSelf);
    }

    [Fact]
    public void UITips_AlertWithOneMessageUsesTheOkLayout()
    {
        Start();
        Run("wait 1");
        bool called = false;
        Panels.OpenTipPanel(UITips.TipsType.SureCancel, b => called = true, "question", "title");
        // An Alert opened over a SureCancel tip reuses the same UITips with the OK-only layout and
        // an empty title. The earlier callback is dropped, so Sure no longer calls it.
        Panels.OpenPanel(PanelName.Alert, "message");
        UITips tips = Find<UITips>();
        Assert.True(tips.btn_ok.gameObject.activeSelf);
        Assert.False(tips.btn_sure.gameObject.activeSelf || tips.btn_cancle.gameObject.activeSelf);
        Assert.Equal("message", tips.text_tips.text);
        Assert.Equal(string.Empty, tips.text_title.text);
        tips.OnClickedSure();
        Assert.False(called);
    }

    [Fact]
    public void GameADManager_BannerNeedsSixLevelsAndAdsOn()
    {
        Start();
        Run("wait 1");
        // Five finished levels are not enough for the bottom banner. After the sixth, a restart
        // with includeAD=false still blocks the banner and also the shop reward video.
        for (int i = 0; i < 5; i++) Config.LevelFinish();
        SingletonMono<GameADManager>.instance.UpdateBannerState();
        Assert.DoesNotContain("openBannerADBottom(main)", Sdk());
        Config.LevelFinish();
        Restart();
        Run("sdk includeAD=false", "wait 1");
        SingletonMono<GameADManager>.instance.UpdateBannerState();
        SingletonMono<GameADManager>.instance.PlayAwardVideo(AwardAdType.shop.ToString());
        Assert.DoesNotContain("openBannerADBottom(main)", Sdk());
        Assert.DoesNotContain("loadAndShowRewardVideoAD(shop)", Sdk());
    }

    [Fact]
    public void GameADManager_NoAdsStopsInterstitialsNotRewardVideos()
    {
        Start();
        Run("wait 1");
        // A paid total of 6 blocks every interstitial but still lets the reward video through; the
        // test expects 5 to allow interstitials again.
        AndroidJavaObject.paidTotal = 6;
        SingletonMono<GameADManager>.instance.ShowInterstitial("pause");
        SingletonMono<GameADManager>.instance.ShowInterstitialVideoAd("timing");
        SingletonMono<GameADManager>.instance.PlayAwardVideo(AwardAdType.shop.ToString());
        Assert.DoesNotContain(Sdk(), s => s.StartsWith("loadAndShowInterstitial"));
        Assert.Contains("loadAndShowRewardVideoAD(shop)", Sdk());
        AndroidJavaObject.paidTotal = 5;
        SingletonMono<GameADManager>.instance.ShowInterstitial("pause");
        Assert.Contains("loadAndShowInterstitialAD(pause)", Sdk());
    }

    [Fact]
    public void Scheduler_Timers()
    {
        Start();
        int repeats = 0, once = 0;
        Action repeat = () => repeats++;
        Action single = () => { once++; Scheduler.Instance.RemoveTimer(repeat); };
        // A repeating 1-second timer fires 3 times in 3.05 seconds.
        Scheduler.Instance.AddTimer(1, true, repeat);
        PlayerLoop.Wait(3.05f);
        Assert.Equal(3, repeats);
        // The 0.5-second one-shot fires once and removes the repeating timer, so repeats stays at
        // 3 for the next 3 seconds.
        Scheduler.Instance.AddTimer(0.5f, false, single);
        PlayerLoop.Wait(3);
        Assert.Equal(1, once);
        Assert.Equal(3, repeats);
    }

    [Fact]
    public void ChoosePanel_OnlyTheLevelAfterTheLastPassedOpens()
    {
        // With levels 1 to 4 passed, item 4 opens level 5. The item after it shows the locked tip
        // formatted with 5.
        for (int lv = 1; lv <= 4; lv++) Config.SetLevelState(GameType.CLASSIC, LevelConfigType.Nomal, lv, 10);
        Start();
        Run("wait 1", "click HomePanel.OnClickedPlay", "click ChoosePanel.OnClickedChooseType 0", "click LevelItem[5].OnClickedLevel");
        Assert.Equal(string.Format(Lang("2"), 5), Find<UITips>().text_tips.text);
        Run("click LevelItem[4].OnClickedLevel", "wait 1.1");
        Assert.Equal("5", Find<GamePanel>().text_level.text);
    }

    [Fact]
    public void Purchaser_PaysOnlyForThePurchaseInProgress()
    {
        Start();
        Run("wait 1");
        PlayerPrefs.SetInt("key_ContinuousForAD", 5);
        PurchaserManager purchaser = SingleInstance<PurchaserManager>.instance;
        // The ball count stays 0 until the SDK reports success.
        purchaser.BuyProductID(purchaser.GetAllProduct()[0]);
        Run("wait 0.1");
        Assert.Equal(0, Config.GetBallNum());
        // Two success callbacks and a check with an empty string are expected to total 5 balls,
        // with the login streak reset to 0.
        InlandSdkTools.instance.OnPurchaseSuccess("1");
        InlandSdkTools.instance.OnPurchaseSuccess("1");
        InlandSdkTools.instance.CheckPayCallBack(string.Empty);
        Assert.Equal(5, Config.GetBallNum());
        Assert.Equal(0, Config.GetLoginTimeContinuousForAD());
    }
}
