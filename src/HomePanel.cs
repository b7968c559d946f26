/*
 * Drives the main menu. On open it refreshes the banner, sets which of the rate, share, more-games
 * and store buttons are visible from SDK switches, and plays the menu animator state. PlayAnimator
 * records the current sub-view, and Escape exits through the SDK only while that view is Home.
 * Opening the level chooser switches the view, which turns that exit off.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// 主菜单界面
public class HomePanel : BasePanel
{
    public Animator animator_home;
    public GameObject ObjStore;
    private int OnQuitCount;
    public GameObject obj_share;
    public GameObject obj_rate;
    public GameObject obj_more;
    /// <summary>
    /// Last view passed to PlayAnimator; Update reads it to decide whether Escape exits.
    /// </summary>
    private PanelType curtype;
    private void OnEnable()
    {
        ConfigControl.eventUpdateRate += UpdateRate;
    }
    private void OnDisable()
    {
        ConfigControl.eventUpdateRate -= UpdateRate;
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape) && curtype == PanelType.Home)
        {
            InlandSdkTools.instance.ExitSDK();
        }
    }
    /// <summary>
    /// 打开面板调用
    /// </summary>
    /// <param name="obj"></param>
    public override void OnOpenPanel(params object[] obj)
    {
        base.OnOpenPanel(obj);
        SingletonMono<SoundManager>.instance.SetPitchByLayer(0, 1);
        // Any argument means "return to the home view". Opening with no arguments leaves both the
        // animator and curtype as they were.
        if (obj.Length > 0)
        {
            PlayAnimator(PanelType.Home);
        }
        SingletonMono<GameADManager>.instance.UpdateBannerState();
        UpdateRate();
        // The more-games button is shown only when the SDK reports one specific channel name.
        obj_more.SetActive(InlandSdkTools.instance.GetChannelName() == "oppo");
        bool show = SingletonMono<GameADManager>.instance.IncludeAD && SingletonMono<GameADManager>.instance.IncentiveAd;
        bool storepay = InlandSdkTools.instance.ShowState("pay_estimate");
        // The store entry appears if either rewarded ads or payments are enabled. OpenStore's
        // click handler repeats the same test.
        ObjStore.SetActive(show || storepay);
    }
    private void UpdateRate()
    {
        // When GetGotoMarket is true, the rate button shows and share hides. Otherwise rate hides
        // and share follows the SDK "share" switch.
        if (SingletonMono<ConfigControl>.instance.GetGotoMarket())
        {
            obj_rate.SetActive(true);
            obj_share.SetActive(false);
        }
        else
        {
            obj_rate.SetActive(false);
            obj_share.SetActive(InlandSdkTools.instance.ShowState("share"));
        }
    }
    public void BtnEvnt_More()
    {
        InlandSdkTools.instance.LeisureGameSubject();
    }
    #region  ButtonsEvent
    public void OnClickedPlay()
    {
        SingletonMono<UIPanelManager>.instance.OpenPanel(PanelName.ChoosePanel);
        PlayAnimator(PanelType.GameModel);
    }
    #endregion

    #region OtherFunc

    public void PlayAnimator(PanelType type)
    {
        curtype = type;
        // Any other type still updates curtype but leaves the animator unchanged.
        switch (type)
        {
            case PanelType.Home:
                animator_home.Play("to_home");
                break;
            case PanelType.GameModel:
                animator_home.Play("to_gamemode");
                break;
            case PanelType.Level:
                animator_home.Play("to_level");
                break;
            default:
                break;
        }
    }
    #endregion
}
