/*
 * Tests the game's jobs by driving it the way a player would. Most facts call Start or Restart,
 * then feed Run commands: waits, taps, clicks on a script's method, keys, SDK switches and network
 * state. They then check panel widgets, Config counts and the text Run returns, where SDK calls
 * show as "sdk: ..." lines. The facts share static state: PlayerLoop, the Config and PlayerPrefs
 * data kept in playerprefs.txt, and AndroidJavaObject's switches, clipboard and paid total. So
 * each fact that changes the culture or subscribes to a static event restores it in a finally
 * block. Two facts read Config without starting the game, and the last builds components directly
 * and advances time with PlayerLoop.Wait.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job the game offers, run as the start runs it.
/// </summary>
public class JobTests : World
{
    /// <summary>
    /// Checks the first second after Start: which home buttons show, and that Initialize comes
    /// straight before the three ad loads. It also checks the Armor sound on layer0 at volume 1 and
    /// pitch 1, and that playerprefs.txt holds a lastLoginTime entry.
    /// </summary>
    [Fact]
    public void StartShowsHome()
    {
        Start();
        string screen = Run("wait 1");
        HomePanel home = Find<HomePanel>();
        Assert.True(home.obj_rate.activeSelf && home.ObjStore.activeSelf && home.obj_more.activeSelf);
        Assert.False(home.obj_share.activeSelf);
        Assert.Contains("sdk: Initialize()\nsdk: loadRewardVideo()\nsdk: loadInterstitial()\nsdk: loadInterstitialVideoAd()\n", screen);
        Assert.Contains("layer0 ♪Armor vol=1 pitch=1", screen);
        Assert.Contains("lastLoginTime\ts\t", File.ReadAllText("playerprefs.txt"));
    }

    /// <summary>
    /// The timed interstitial fires between 420 and 421 s after Start, and after Restart within 121
    /// s. While a GamePanel is open, none comes in 121 s.
    /// </summary>
    [Fact]
    public void TimedInterstitial()
    {
        Start();
        Assert.DoesNotContain("loadAndShowInterstitialVideoAd", Run("wait 420"));
        Assert.Contains("sdk: loadAndShowInterstitialVideoAd(timing)", Run("wait 1"));
        Restart();
        Assert.Contains("sdk: loadAndShowInterstitialVideoAd(timing)", Run("wait 121"));
        Restart();
        Run("wait 1");
        Panels.OpenPanel(PanelName.GamePanel, GameType.CLASSIC, LevelConfigType.Nomal, 1);
        Assert.DoesNotContain("loadAndShowInterstitialVideoAd", Run("wait 121"));
    }

    /// <summary>
    /// A last login four days back brings up the award panel. Claiming it adds one ball, shows 1 in
    /// the item effect and closes the panel.
    /// </summary>
    [Fact]
    public void LoginAward()
    {
        PlayerPrefs.SetString("lastLoginTime", DateTime.Now.AddDays(-4).ToString());
        Start();
        Run("wait 1");
        AwardPanel award = Find<AwardPanel>();
        Assert.Equal(Lang("40"), award.text_title.text);
        Assert.Equal(Lang("39"), award.text_content.text);
        int balls = Config.GetBallNum();
        Run("click AwardPanel.OnClickedGet");
        Assert.Equal(balls + 1, Config.GetBallNum());
        Assert.Equal("1", Find<GetItemsEffct>().text_num.text);
        Assert.Null(Find<AwardPanel>());
    }

    /// <summary>
    /// Free gifts unlock after waits of 300, 600 and 900 s and give 1, 2 and 3 balls, 6 in all. A
    /// click before the countdown ends, or after the third gift, only shows a tip. The same panel
    /// reference is read after each step.
    /// </summary>
    [Fact]
    public void FreeBalls()
    {
        Start();
        Run("tap", "click HomePanel.OnClickedPlay");
        GetBallPanel panel = Find<GetBallPanel>();
        Assert.Equal("05:00", panel.text_countdown.text);
        Run("click GetBallPanel.OnClickedGift");
        Assert.Equal("时间还没到哦，请等会儿再来哦~", Find<UITips>().text_tips.text);
        Run("wait 300");
        Assert.Equal("领取奖励", panel.text_countdown.text);
        Run("click GetBallPanel.OnClickedGift");
        Assert.Equal(1, Config.GetBallNum());
        Assert.Equal("10:00", panel.text_countdown.text);
        Run("wait 600", "click GetBallPanel.OnClickedGift", "wait 900", "click GetBallPanel.OnClickedGift");
        Assert.Equal("次数耗尽", panel.text_countdown.text);
        Run("click GetBallPanel.OnClickedGift");
        Assert.Equal("本日免费赠送次数已用尽，请明天再来哦~", Find<UITips>().text_tips.text);
        Assert.Equal(1 + 2 + 3, Config.GetBallNum());
    }

    /// <summary>
    /// With the SDK switches includeAD and pay_estimate false before the first second, the store
    /// button stays hidden. On the mode list the first Escape does not exit; the second calls exit
    /// and sets PlayerLoop.quit, which also ends PlayerLoop.Wait early.
    /// </summary>
    [Fact]
    public void HomeScreen()
    {
        Start();
        Run("sdk includeAD=false", "sdk pay_estimate=false", "wait 1");
        Assert.False(Find<HomePanel>().ObjStore.activeSelf);
        Assert.Contains("sdk: LeisureGameSubject()", Run("click HomePanel.BtnEvnt_More"));
        Run("click HomePanel.OnClickedPlay");
        Assert.NotNull(Find<ChoosePanel>());
        Assert.DoesNotContain("exit", Run("key Escape"));
        Assert.Contains("sdk: exit()", Run("key Escape"));
        Assert.True(PlayerLoop.quit);
    }

    /// <summary>
    /// One passed hard TERMINATION level shows in mode item 1 as 1 over the level count of both
    /// difficulties, and the rate uses integer division: 8 + 8 levels read "1/16" and "6%".
    /// Choosing mode 1 lists its normal levels. The first Back shows an interstitial and resets the
    /// title; the second plays the home animator's to_home state.
    /// </summary>
    [Fact]
    public void ModeList()
    {
        Start();
        Run("wait 1");
        Config.SetLevelState(GameType.TERMINATION, LevelConfigType.Hard, 1, 20);
        Run("click HomePanel.OnClickedPlay");
        GameTypeItem item = Find<GameTypeItem>(1);
        int total = Config.GetCircleValue(GameType.TERMINATION, LevelConfigType.Nomal).Count + Config.GetCircleValue(GameType.TERMINATION, LevelConfigType.Hard).Count;
        Assert.Equal("1/" + total, item.text_progress.text);
        Assert.Equal(100 / total + "%", item.text_rate.text);
        Text title = (Text)Field(Find<ChoosePanel>(), "text_ChooseTitle");
        Run("click ChoosePanel.OnClickedChooseType 1");
        Assert.Equal(Lang("8"), title.text);
        Assert.Equal(Config.GetCircleValue(GameType.TERMINATION, LevelConfigType.Nomal).Count, Program.Active(typeof(LevelItem)).Count());
        Assert.Contains("sdk: loadAndShowInterstitialVideoAd(timing)", Run("click ChoosePanel.OnClickedBack"));
        Assert.Equal(Lang("5"), title.text);
        Run("click ChoosePanel.OnClickedBack");
        Assert.Equal("to_home", Find<HomePanel>().animator_home.state);
    }

    /// <summary>
    /// In mode 0, CLASSIC, level 1 is white and level 2 takes the lock_text colour; the group title
    /// fills Lang("13") with a numeral chosen by language. Difficulty 1 lists the hard levels, and
    /// leaving and reopening the mode goes back to Nomal.
    /// </summary>
    [Fact]
    public void LevelsAndDifficulty()
    {
        Start();
        Run("wait 1", "click HomePanel.OnClickedPlay", "click ChoosePanel.OnClickedChooseType 0");
        Assert.Equal(Color.white, ((Text)Field(Find<LevelItem>(0), "text_levelidx")).color);
        Assert.Equal(Field(Find<LevelItem>(1), "lock_text"), ((Text)Field(Find<LevelItem>(1), "text_levelidx")).color);
        string numeral = AppConst.CurLanguage.ToString().Contains("Chinese") ? "一" : "1";
        Assert.Equal(string.Format(Lang("13"), numeral), Find<LevelGroupItem>().text_title.text);
        Run("click ChooseLevel.OnClickedConfigType 1");
        Assert.Equal(Config.GetCircleValue(GameType.CLASSIC, LevelConfigType.Hard).Count, Program.Active(typeof(LevelItem)).Count());
        Run("click ChoosePanel.OnClickedBack", "click ChoosePanel.OnClickedChooseType 0");
        Assert.Equal(LevelConfigType.Nomal, Find<ChooseLevel>().GetLevelConfigType());
        Assert.Equal(Config.GetCircleValue(GameType.CLASSIC, LevelConfigType.Nomal).Count, Program.Active(typeof(LevelItem)).Count());
    }

    /// <summary>
    /// In mode 2, EXPANSION, the locked second level only shows a tip. The first level opens the
    /// GamePanel within 1.1 s, closes the ChoosePanel and plays Armor at the level's pitch. The
    /// clock stays at 00:00 while the novice guide is up and counts once it is closed; Escape hides
    /// the game and shows the Lang("9") title.
    /// </summary>
    [Fact]
    public void StartLevel()
    {
        Start();
        Run("wait 1", "click HomePanel.OnClickedPlay", "click ChoosePanel.OnClickedChooseType 2", "click LevelItem[1].OnClickedLevel");
        Assert.Equal(string.Format(Lang("2"), 1), Find<UITips>().text_tips.text);
        string screen = Run("click LevelItem[0].OnClickedLevel", "wait 1.1");
        GamePanel game = Find<GamePanel>();
        Assert.Null(Find<ChoosePanel>());
        Assert.Equal("1", game.text_level.text);
        float pitch = Config.GetCircleValueByLevelId(GameType.EXPANSION, LevelConfigType.Nomal, "1").pitch;
        // The pitch is written with the invariant culture, so the expected text has a decimal
        // point whatever the current culture.
        Assert.Contains("♪Armor vol=1 pitch=" + pitch.ToString(CultureInfo.InvariantCulture), screen);
        Assert.Contains("点击屏幕任意位置", Find<NoviceGuide>().text_content.text);
        Run("wait 2");
        Assert.Equal("00:00", game.text_time.text);
        Run("click NoviceGuide.FinishGuide", "click NoviceGuide.CloseGuide", "wait 2.1");
        Assert.Equal("00:02", game.text_time.text);
        Run("key Escape");
        Assert.False(game.gameObject.activeSelf);
        Assert.Equal(Lang("9"), ((Text)Field(Find<ChoosePanel>(), "text_ChooseTitle")).text);
    }

    /// <summary>
    /// Buying item 0 only calls pay and adds no ball. The ad button gives one ball and starts a
    /// 10:00 timer, which after 75 s reads 08:45 (600 − 75 = 525 s). With the network off the ad
    /// button shows a tip, and with pay_estimate false a purchase makes no pay call.
    /// </summary>
    [Fact]
    public void Store()
    {
        Start();
        Run("wait 1", "click HomePanel.OnClickedPlay", "click OpenStore.OnClickedOpenStore", "tap");
        Assert.Equal(new[] { "￥3", "￥6", "￥10" }, Program.Active(typeof(StoreItem)).Select(i => ((StoreItem)i).text_price.text));
        Assert.Contains("sdk: pay(3, 1, ", Run("click StoreItem[0].OnClickedBuy", "wait 0.1"));
        Assert.Equal(0, Config.GetBallNum());
        Run("click StorePanel.OnClickedPlayAD", "wait 0.1");
        StorePanel store = Find<StorePanel>();
        Assert.Equal(1, Config.GetBallNum());
        Assert.Equal("10:00", store.text_playadTime.text);
        Run("wait 75");
        Assert.Equal("08:45", store.text_playadTime.text);
        Run("net off", "click StorePanel.OnClickedPlayAD");
        Assert.Equal(Lang("1"), Find<UITips>().text_tips.text);
        Assert.DoesNotContain("sdk: pay(", Run("net on", "sdk pay_estimate=false", "click StoreItem[0].OnClickedBuy"));
        Assert.Equal(Lang("36"), Find<UITips>().text_tips.text);
        Run("key Escape");
        Assert.Null(Find<StorePanel>());
    }

    /// <summary>
    /// The typed code goes to useCDKEY. Within 0.1 s the SDK's answer gives the invalid-code tip
    /// and no balls, and closing empties the input field.
    /// </summary>
    [Fact]
    public void RedeemCode()
    {
        Start();
        Run("wait 1", "click GameSetting.OnClickedSetting", "click GameCDKey.OnClickedOpen", "type ABC123");
        Assert.Contains("sdk: useCDKEY(ABC123)", Run("click GameCDKey.OnClickedCDKEY", "wait 0.1"));
        Assert.Equal("请输入有效的兑换码", Find<UITips>().text_tips.text);
        Assert.Equal(0, Config.GetBallNum());
        Run("click GameCDKey.OnClickedClose");
        Assert.Equal(string.Empty, Find<GameCDKey>().input_cdkey.text);
    }

    /// <summary>
    /// The fact turns obj_cdkey on by hand. Reopening settings with kefu off must hide it along
    /// with the about entry and its content, so visibility is set again on each open.
    /// </summary>
    [Fact]
    public void Settings()
    {
        Start();
        Run("wait 1", "click GameSetting.OnClickedSetting");
        SettingPanel setting = Find<SettingPanel>();
        Assert.True(setting.obj_setting.activeSelf && setting.obj_about.activeSelf);
        setting.obj_cdkey.SetActive(true);
        Run("click SettingPanel.ClosePanel", "sdk kefu=false", "click GameSetting.OnClickedSetting");
        Assert.False(setting.obj_cdkey.activeSelf || setting.obj_aboutcontent.activeSelf || setting.obj_about.activeSelf);
    }

    /// <summary>
    /// Each toggle sets all five sounds to volume 0 or 1 and swaps the icon between spr_close and
    /// spr_open. The third toggle leaves sound off, and it is still off after Restart.
    /// </summary>
    [Fact]
    public void SoundOnOff()
    {
        Start();
        Run("wait 1", "click GameSetting.OnClickedSetting", "tap");
        string off = Run("click GameVolume.OnClickedVolume");
        Assert.Equal(5, Regex.Matches(off, " vol=0 ").Count);
        Assert.Contains("img_volume (spr_close)", off);
        string on = Run("click GameVolume.OnClickedVolume");
        Assert.Equal(5, Regex.Matches(on, " vol=1 ").Count);
        Assert.Contains("img_volume (spr_open)", on);
        Run("click GameVolume.OnClickedVolume");
        Restart();
        Assert.Equal(5, Regex.Matches(Run("wait 1"), " vol=0 ").Count);
        Assert.Contains("img_volume (spr_close)", Run("click GameSetting.OnClickedSetting", "tap"));
    }

    /// <summary>
    /// Checks the version text, the SDK calls from OnClickedPhone and OnClickedQQ, the copy tips
    /// from OnClickedMail and OnClickedWechat with the copied text in AndroidJavaObject.clipboard,
    /// and that closing hides obj_ui. With qqgroup and wechat off, reopening settings hides obj_qq
    /// and obj_wechat.
    /// </summary>
    [Fact]
    public void AboutUs()
    {
        Start();
        Run("wait 1", "click GameSetting.OnClickedSetting", "click GameAboutUs.OnClickedOpen");
        GameAboutUs about = Find<GameAboutUs>();
        Assert.Equal("版本:" + Application.version, about.text_version.text);
        Assert.True(about.obj_ui.activeSelf && about.obj_qq.activeSelf);
        Assert.Contains("sdk: callPhone(000-00000000)", Run("click GameAboutUs.OnClickedPhone", "back"));
        Run("click GameAboutUs.OnClickedMail");
        Assert.Equal("复制support@studio.example成功", Find<UITips>().text_tips.text);
        Run("click GameAboutUs.OnClickedWechat");
        Assert.StartsWith("复制Studio-Official成功", Find<UITips>().text_tips.text);
        Assert.Equal("Studio-Official", AndroidJavaObject.clipboard);
        Assert.Contains("sdk: joinQQGroup(123456)", Run("click GameAboutUs.OnClickedQQ", "back"));
        Run("click GameAboutUs.OnClickedClose");
        Assert.False(about.obj_ui.activeSelf);
        Run("click SettingPanel.ClosePanel", "sdk qqgroup=false", "sdk wechat=false", "click GameSetting.OnClickedSetting");
        Assert.False(about.obj_qq.activeSelf || about.obj_wechat.activeSelf);
    }

    /// <summary>
    /// After the market call, coming back and waiting 1 s shows the Lang("30") tip.
    /// </summary>
    [Fact]
    public void Rate()
    {
        Start();
        Run("wait 1");
        Assert.Contains("sdk: gotoMarket()", Run("click GameRate.OnClicked"));
        Run("back", "wait 1");
        Assert.Equal(Lang("30"), Find<UITips>().text_tips.text);
    }

    /// <summary>
    /// With showMarket off the gift marker shows. Thread.Sleep lets 5.2 s of wall-clock time pass,
    /// not game frames, before each return. The first share then gives one ball and hides the gift;
    /// the second gives none.
    /// </summary>
    [Fact]
    public void Share()
    {
        Start();
        Run("sdk showMarket=false", "wait 1");
        GameShare share = Find<GameShare>();
        Assert.True(share.obj_gift.activeSelf);
        Assert.Contains("sdk: share(" + Application.productName + ")", Run("click GameShare.OnClickedShare"));
        Thread.Sleep(5200);
        Run("back", "tap");
        Assert.Equal(1, Config.GetBallNum());
        Assert.False(share.obj_gift.activeSelf);
        Run("click GameShare.OnClickedShare");
        Thread.Sleep(5200);
        Run("back");
        Assert.Equal(1, Config.GetBallNum());
    }

    /// <summary>
    /// The age tip button opens AgeTipUI, and its close button removes it, so Find gives null.
    /// </summary>
    [Fact]
    public void AgeTip()
    {
        Start();
        Run("wait 1", "click AgeTip.OnClick_AgeTip");
        Assert.NotNull(Find<AgeTipUI>());
        Run("click AgeTipUI.Btn_BtnClose");
        Assert.Null(Find<AgeTipUI>());
    }

    /// <summary>
    /// The shop reward callback, called directly with no ad shown, opens the item effect with 1; a
    /// tap hides it.
    /// </summary>
    [Fact]
    public void RewardPopup()
    {
        Start();
        Run("wait 1");
        SingletonMono<GameADManager>.instance.ShowAwardVideoCallBack(AwardAdType.shop.ToString());
        GetItemsEffct effct = Find<GetItemsEffct>();
        Assert.True(effct.obj_eff.activeSelf);
        Assert.Equal("1", effct.text_num.text);
        Run("tap");
        Assert.False(effct.obj_eff.activeSelf);
    }

    [Fact]
    public void ConsentDialog()
    {
        // Setting CurrentUICulture changes it for the running thread, so the old value is put back
        // in finally for later facts on this thread.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        try
        {
            foreach (string name in new[] { "en-US", "zh-CN" })
            {
                CultureInfo.CurrentUICulture = new CultureInfo(name);
                Restart();
                Run("wait 1");
                Panels.OpenPanel(PanelName.GDPRPanel);
                Run("tap");
                // The consent text follows the UI culture. Either answer, Yes under en-US or No
                // under zh-CN, loads the three ad types and closes the panel.
                Assert.StartsWith(name == "en-US" ? "1.COLLECTION OF INFORMATION" : "1.信息的记录", Find<GDPRPanel>().Text_content.text);
                string answer = Run(name == "en-US" ? "click GDPRPanel.OnClickedYes" : "click GDPRPanel.OnClickedNo");
                Assert.Contains("sdk: loadRewardVideo()\nsdk: loadInterstitial()\nsdk: loadInterstitialVideoAd()", answer);
                Assert.False(Panels.PanelIsOpen(PanelName.GDPRPanel));
            }
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }

    /// <summary>
    /// SureCancel shows btn_sure and btn_cancle, CancelSure shows btn_sure2 and btn_cancle2, and Ok
    /// shows only btn_ok. The answers end as Sure then Cancel, so the Ok click adds no entry, and
    /// the alert panel is closed at the end.
    /// </summary>
    [Fact]
    public void TipsDialog()
    {
        Start();
        Run("wait 1");
        var answers = new System.Collections.Generic.List<UITips.TipsBtnType>();
        Panels.OpenTipPanel(UITips.TipsType.SureCancel, answers.Add, "content", "title");
        UITips tips = Find<UITips>();
        Assert.Equal(new[] { false, true, false, true, false }, new[] { tips.btn_ok, tips.btn_sure, tips.btn_sure2, tips.btn_cancle, tips.btn_cancle2 }.Select(b => b.gameObject.activeSelf));
        Assert.Equal("title", tips.text_title.text);
        Run("click UITips.OnClickedSure");
        Panels.OpenTipPanel(UITips.TipsType.CancelSure, answers.Add, "content");
        Assert.Equal(new[] { false, false, true, false, true }, new[] { tips.btn_ok, tips.btn_sure, tips.btn_sure2, tips.btn_cancle, tips.btn_cancle2 }.Select(b => b.gameObject.activeSelf));
        Run("click UITips.OnClickedCancel");
        Panels.OpenTipPanel(UITips.TipsType.Ok, answers.Add, "content");
        Assert.Equal(new[] { true, false, false, false, false }, new[] { tips.btn_ok, tips.btn_sure, tips.btn_sure2, tips.btn_cancle, tips.btn_cancle2 }.Select(b => b.gameObject.activeSelf));
        Run("click UITips.OnClickedOk");
        Assert.Equal(new[] { UITips.TipsBtnType.Sure, UITips.TipsBtnType.Cancel }, answers);
        Assert.False(Panels.PanelIsOpen(PanelName.Alert));
    }

    /// <summary>
    /// With no argument the loading panel closes between 29.9 and 30.1 s, and with "2" it is gone
    /// within 2.1 s. A panel closed early and reopened with "40" is still open after 30 s, so the
    /// earlier 30 s timeout does not carry over.
    /// </summary>
    [Fact]
    public void LoadingPanel()
    {
        Start();
        Run("wait 1");
        Panels.OpenPanel(PanelName.UILoadingPanel);
        Run("wait 29.9");
        Assert.True(Panels.PanelIsOpen(PanelName.UILoadingPanel));
        Run("wait 0.2");
        Assert.False(Panels.PanelIsOpen(PanelName.UILoadingPanel));
        Panels.OpenPanel(PanelName.UILoadingPanel, "2");
        Run("wait 2.1");
        Assert.False(Panels.PanelIsOpen(PanelName.UILoadingPanel));
        Panels.OpenPanel(PanelName.UILoadingPanel);
        Run("wait 1");
        Panels.ClosePanel(PanelName.UILoadingPanel);
        Panels.OpenPanel(PanelName.UILoadingPanel, "40");
        Run("wait 30");
        Assert.True(Panels.PanelIsOpen(PanelName.UILoadingPanel));
    }

    /// <summary>
    /// After six finished levels, Play opens the bottom banner. It closes within 25 s and is back
    /// within 5 s more. Once paidTotal is 6, Back closes it and it stays closed for 60 s.
    /// </summary>
    [Fact]
    public void Banner()
    {
        Start();
        Run("wait 1");
        for (int i = 0; i < 6; i++) Config.LevelFinish();
        Assert.Contains("sdk: openBannerADBottom(main)", Run("click HomePanel.OnClickedPlay"));
        Assert.Contains("sdk: closeBannerAD()", Run("wait 25"));
        Assert.Contains("sdk: openBannerADBottom(main)", Run("wait 5"));
        AndroidJavaObject.paidTotal = 6;
        Assert.Contains("sdk: closeBannerAD()", Run("click ChoosePanel.OnClickedBack"));
        Assert.DoesNotContain("openBannerADBottom", Run("wait 60"));
    }

    /// <summary>
    /// A ready reward video is shown and raises eventRestart once. With isReadyRewardVideo false
    /// only a new load is requested and no restart is raised. The handler is removed in finally
    /// because the event is static.
    /// </summary>
    [Fact]
    public void RewardVideoForRestart()
    {
        Start();
        Run("wait 1");
        int restarts = 0;
        Action restart = () => restarts++;
        GameADManager.eventRestart += restart;
        try
        {
            SingletonMono<GameADManager>.instance.PlayAwardVideo(AwardAdType.restart.ToString());
            Assert.Contains("sdk: loadAndShowRewardVideoAD(restart)", Run("wait 0.1"));
            Assert.Equal(1, restarts);
            AndroidJavaObject.switches["isReadyRewardVideo"] = "false";
            SingletonMono<GameADManager>.instance.PlayAwardVideo(AwardAdType.restart.ToString());
            Assert.Contains("sdk: loadRewardVideo()", Run("wait 0.1"));
            Assert.Equal(1, restarts);
        }
        finally
        {
            GameADManager.eventRestart -= restart;
        }
    }

    /// <summary>
    /// Balls go from 0 to 12 on OnPurchaseSuccess("2"), then to 17 on CheckPayCallBack("1"). Each
    /// reports the order, with False after the direct success and True after the check, and the
    /// monetary update fires once for the first.
    /// </summary>
    [Fact]
    public void PurchaseCallbacks()
    {
        Start();
        Run("wait 1");
        int updates = 0;
        Action update = () => updates++;
        PurchaserManager.eventUpdateAllMonetary += update;
        try
        {
            PurchaserManager purchaser = SingleInstance<PurchaserManager>.instance;
            purchaser.BuyProductID(purchaser.GetAllProduct()[1]);
            InlandSdkTools.instance.OnPurchaseSuccess("2");
            Assert.Equal(12, Config.GetBallNum());
            Assert.Equal(1, updates);
            Assert.Contains("reportOrderComplete(2, False)", Sdk());
            InlandSdkTools.instance.CheckPayCallBack("1");
            Assert.Equal(17, Config.GetBallNum());
            Assert.Contains("reportOrderComplete(1, True)", Sdk());
        }
        finally
        {
            PurchaserManager.eventUpdateAllMonetary -= update;
        }
    }

    /// <summary>
    /// Code "2" gives 12 balls. Code "4" gives none but marks every level of all 4 modes × 2
    /// difficulties passed. The market callback with "1" adds 5 balls and hides the rate button.
    /// </summary>
    [Fact]
    public void RedemptionAndMarketCallbacks()
    {
        Start();
        Run("wait 1");
        InlandSdkTools.instance.UseRedemptionSuccess("2");
        Assert.Equal(12, Config.GetBallNum());
        InlandSdkTools.instance.UseRedemptionSuccess("4");
        Assert.Equal(12, Config.GetBallNum());
        for (int gt = 0; gt < 4; gt++)
            for (int ct = 0; ct < 2; ct++)
                Assert.Equal(Config.GetCircleValue((GameType)gt, (LevelConfigType)ct).Count, Config.GetPassNum((GameType)gt, (LevelConfigType)ct));
        InlandSdkTools.instance.GotoMarketCallBack("1");
        Assert.Equal(17, Config.GetBallNum());
        Assert.False(Find<HomePanel>().obj_rate.activeSelf);
    }

    /// <summary>
    /// AddBall gives 3 balls and shows 3, TestProduct passes every ROUND hard level, and ClearData
    /// leaves playerprefs.txt empty.
    /// </summary>
    [Fact]
    public void EditorActions()
    {
        Start();
        Run("wait 1");
        Find<MainMono>().AddBall();
        Assert.Equal(3, Config.GetBallNum());
        Assert.Equal("3", Find<GetItemsEffct>().text_num.text);
        SingleInstance<PurchaserManager>.instance.TestProduct();
        Assert.Equal(Config.GetCircleValue(GameType.ROUND, LevelConfigType.Hard).Count, Config.GetLastPassLevel(GameType.ROUND, LevelConfigType.Hard));
        Find<MainMono>().ClearData();
        Assert.Equal(string.Empty, File.ReadAllText("playerprefs.txt"));
    }

    /// <summary>
    /// Runs without Start. PlayerLoop.Reset drops the loaded prefs, so the asserts read the values
    /// back. A later 0 does not replace a stored time, but 30 replaces a 0: level 3 keeps 50 and
    /// level 5 gets 30. Balls: 99990 + 20 = 100010, yet after SubBall the total is 99998.
    /// </summary>
    [Fact]
    public void ProgressAndBalls()
    {
        Config.SetLevelState(GameType.ROUND, LevelConfigType.Hard, 3, 50);
        Config.SetLevelState(GameType.ROUND, LevelConfigType.Hard, 3, 0);
        Config.SetLevelState(GameType.ROUND, LevelConfigType.Hard, 5, 0);
        Config.SetLevelState(GameType.ROUND, LevelConfigType.Hard, 5, 30);
        Config.AddBall(99990);
        Config.AddBall(20);
        Config.SubBall();
        PlayerLoop.Reset();
        Assert.True(Config.GetLevelState(GameType.ROUND, LevelConfigType.Hard, 3));
        Assert.False(Config.GetLevelState(GameType.ROUND, LevelConfigType.Nomal, 3));
        Assert.Equal(50, Config.GetLevelUsetime(GameType.ROUND, LevelConfigType.Hard, 3));
        Assert.Equal(30, Config.GetLevelUsetime(GameType.ROUND, LevelConfigType.Hard, 5));
        Assert.Equal(5, Config.GetLastPassLevel(GameType.ROUND, LevelConfigType.Hard));
        Assert.Equal(2, Config.GetPassNum(GameType.ROUND, LevelConfigType.Hard));
        Assert.Equal(99998, Config.GetBallNum());
    }

    /// <summary>
    /// Each of the 4 modes × 2 difficulties has 6 to 10 levels with ids "1" to n in order, and
    /// lookup by id "2" returns the same object as index 1. Arc 2 takes the level's c_2_speed and
    /// its comma-separated c_2_hit as ints.
    /// </summary>
    [Fact]
    public void LevelData()
    {
        for (int gt = 0; gt < 4; gt++)
            for (int ct = 0; ct < 2; ct++)
            {
                var levels = Config.GetCircleValue((GameType)gt, (LevelConfigType)ct);
                Assert.InRange(levels.Count, 6, 10);
                Assert.Equal(Enumerable.Range(1, levels.Count).Select(i => i.ToString()), levels.Select(l => l.id));
                Assert.Same(levels[1], Config.GetCircleValueByLevelId((GameType)gt, (LevelConfigType)ct, "2"));
            }
        CircleData data = Config.GetCircleValueByLevelId(GameType.CLASSIC, LevelConfigType.Nomal, "1");
        ArcData arc = CircleConfig.GetCircleByIdx(data, 2);
        Assert.Equal(data.c_2_speed, arc.speed);
        Assert.Equal(data.c_2_hit.Split(',').Select(int.Parse), arc.hitnum);
    }

    [Fact]
    public void ArcImageAndTrails()
    {
        // Set before AddComponent, because Fill reads the length when the component is added; this
        // gives two child boundary images.
        PlayerLoop.arrayLengths["ArcImage.image_boundary"] = 2;
        ArcImage arc = new GameObject("arc").AddComponent<ArcImage>();
        arc.SetValue(new Sprite(), 0.5f, new Sprite(), new Vector3(0, 0, 200), true);
        Assert.Equal(0.5f, arc.image_arc.fillAmount);
        Assert.True(arc.image_boundary[0].gameObject.activeSelf);
        Assert.Equal(-180, arc.image_boundary[1].transform.localEulerAngles.z);
        arc.SetColor(Color.black);
        arc.SetEnable(false);
        Assert.All(new[] { arc.image_arc, arc.image_boundary[0], arc.image_boundary[1] }, i => Assert.True(i.color.Equals(Color.black) && !i.enabled));

        PlayerLoop.arrayLengths["GameTrailBG.alltrail"] = 3;
        GameTrailBG bg = new GameObject("bg").AddComponent<GameTrailBG>();
        foreach (GameTrailItem trail in bg.alltrail)
        {
            // Each trail gets an Animator so its speed can be checked later, and starts inactive.
            trail.gameObject.AddComponent<Animator>();
            trail.gameObject.SetActive(false);
        }
        // 1.1 s rounds to 66 frames.
        PlayerLoop.Wait(1.1f);
        // Open activates exactly one trail in the normal colour, and 5 s later a second is active.
        // OpenAllTrail turns all three on with the break colour and animator speed.
        bg.Open();
        Assert.Single(bg.alltrail, t => t.gameObject.activeSelf && t.trailrender.startColor.Equals(bg.color_nomal));
        PlayerLoop.Wait(5);
        Assert.Equal(2, bg.alltrail.Count(t => t.gameObject.activeSelf));
        bg.OpenAllTrail();
        Assert.All(bg.alltrail, t => Assert.True(t.gameObject.activeSelf && t.trailrender.endColor.Equals(bg.color_break) && t.GetComponent<Animator>().speed == bg.break_speed));
    }
}
