/*
 * Runs the level-selection screen, which shows either the list of game modes or the level list for
 * one chosen mode. Picking a type stores it in choosetype, refills chooseLevel and plays the level
 * animation. A LevelItem click arrives through a static event and is checked against the last
 * passed level. A black fade then covers the switch to GamePanel before this panel closes. Back,
 * from a button or Escape, steps from levels to modes or from modes to home.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChoosePanel : BasePanel
{
    public Animator animator_home;
    public GetBallPanel getball;
    #region 初始化
    [SerializeField]
    GameTypeItem[] gametypes;
    /// <summary>
    /// Records which section the animator should show; PlayAnimator(curpanel) plays the matching
    /// state.
    /// </summary>
    PanelType curpanel = PanelType.GameModel;

    GameType choosetype;
    int chooseLevelIdx;
    [SerializeField]
    ChooseLevel chooseLevel;
    private void Start()
    {
        // curpanel already starts as GameModel, so this call returns early and changes nothing.
        ChooseGameModel(PanelType.GameModel);
    }
    private void Update()
    {
        // Escape is ignored while the store panel is open, so closing the store does not also
        // navigate back here.
        if (Input.GetKeyUp(KeyCode.Escape) && !SingletonMono<UIPanelManager>.instance.PanelIsOpen(PanelName.StorePanel))
        {
            OnClickedBack();
        }
    }
    public override void OnOpenPanel(params object[] obj)
    {
        base.OnOpenPanel(obj);

        SingletonMono<SoundManager>.instance.SetPitchByLayer(0, 1f);
        // With an argument, obj[0] must be a PanelType or the cast throws; the level list then
        // reopens for the type kept in choosetype from the previous visit.
        if (obj.Length > 0)
        {
            ChooseGameModel((PanelType)obj[0]);
            ShowGameType(true);
            PlayAnimator(curpanel);

            // Runs after ShowGameType(true), so it sets isGameModes back to false and plays
            // to_level.
            OnClickedChooseType((int)choosetype);
        }
        else
        {
            ChooseGameModel(PanelType.GameModel);
            ShowGameType(true);
            PlayAnimator(curpanel);
        }

        UpdateGameType();

        SingletonMono<GameADManager>.instance.UpdateBannerState();
    }

    void UpdateGameType()
    {
        // Each item gets the GameType whose value equals its index, so the inspector order of
        // gametypes must follow the enum order.
        for (int i = 0; i < gametypes.Length; i++)
        {
            gametypes[i].SetValue((GameType)i);
        }
    }
    #endregion

    #region 跳转
    /// <summary>
    /// 模式选择及类型
    /// </summary>
    public void ChooseGameModel(PanelType type)
    {
        // Only records the section and plays nothing, so callers follow it with PlayAnimator.
        if (type == curpanel) return;
        curpanel = type;
    }

    public void PlayAnimator(PanelType type)
    {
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

    #region 关卡选择
    [SerializeField]
    Image img_black;
    /// <summary>
    /// Removing the handler keeps a disabled panel from reacting to level clicks and stops OnEnable
    /// from adding it twice.
    /// </summary>
    private void OnDisable()
    {
        LevelItem.eventChooseLevel -= LevelItem_eventChooseLevel;
    }
    private void OnEnable()
    {
        LevelItem.eventChooseLevel += LevelItem_eventChooseLevel;
        img_black.enabled = false;
    }

    public GameObject obj_type;
    private void Awake()
    {
        RectTransform trans = SingletonMono<UIPanelManager>.instance.PanelParent as RectTransform;
        float rate = trans.sizeDelta.x / trans.sizeDelta.y;
        // Exact float comparison: only a parent exactly three quarters as wide as it is tall, such
        // as 768 by 1024, shrinks the mode list to 80 percent.
        if (rate == 0.75f)
        {
            obj_type.transform.localScale = Vector3.one * 0.8f;
        }
    }

    private void LevelItem_eventChooseLevel(int lv)
    {
        int lastlv = SingletonMono<ConfigControl>.instance.GetLastPassLevel(choosetype, chooseLevel.GetLevelConfigType());
        // Levels unlock one at a time: with lastlv 4, level 5 is accepted, while level 6 or higher
        // shows the alert naming level 5.
        if (lv > lastlv + 1)
        {
            SingletonMono<UIPanelManager>.instance.OpenPanel(PanelName.Alert,
                string.Format(SingletonMono<LanguageManager>.instance.GetTextById("2"), lastlv + 1));
            return;
        }
        chooseLevelIdx = lv;
        // The overlay starts transparent but enabled, so it blocks clicks during the fade.
        img_black.color = Color.clear;
        img_black.enabled = true;
        img_black.DOColor(Color.black, 0.5f).OnComplete(() =>
        {
            // GamePanel opens only once the screen is fully black; this panel closes after the
            // overlay fades back out.
            SingletonMono<UIPanelManager>.instance.OpenPanel(PanelName.GamePanel, choosetype, chooseLevel.GetLevelConfigType(), chooseLevelIdx);
            img_black.DOColor(Color.clear, 0.5f).OnComplete(() =>
            {
                SingletonMono<UIPanelManager>.instance.ClosePanel(PanelName.ChoosePanel);
                img_black.enabled = false;
            });
        });
    }
    #endregion

    #region 选择
    [SerializeField]
    Text text_ChooseTitle;
    /// <summary>
    /// True while the mode list is shown; decides both the title and what Back does.
    /// </summary>
    bool isGameModes = true;
    void ShowGameType(bool state)
    {
        isGameModes = state;
        UpdateTitle();
    }

    private void UpdateTitle()
    {
        if (isGameModes)
        {
            text_ChooseTitle.text = SingletonMono<LanguageManager>.instance.GetTextById("5");
        }
        else
        {
            switch (choosetype)
            {
                case GameType.CLASSIC:
                    text_ChooseTitle.text = SingletonMono<LanguageManager>.instance.GetTextById("7");
                    break;
                case GameType.TERMINATION:
                    text_ChooseTitle.text = SingletonMono<LanguageManager>.instance.GetTextById("8");
                    break;
                case GameType.EXPANSION:
                    text_ChooseTitle.text = SingletonMono<LanguageManager>.instance.GetTextById("9");
                    break;
                case GameType.ROUND:
                    text_ChooseTitle.text = SingletonMono<LanguageManager>.instance.GetTextById("10");
                    break;
                case GameType.Count:
                    break;
                default:
                    break;
            }
        }
    }
    public void OnClickedChooseType(int type)
    {
        ShowGameType(false);
        if ((int)choosetype != type)
        {
            last_chooseTime = Time.time;
        }
        choosetype = (GameType)type;
        UpdateAllLevel();
        PlayAnimator(PanelType.Level);
        // Needed again because ShowGameType above set the title before choosetype changed.
        UpdateTitle();
    }

    private void UpdateAllLevel()
    {
        chooseLevel.SetValue(choosetype);
    }
    #endregion

    float last_chooseTime;
    public void OnClickedBack()
    {
        // From the mode list, Back calls HomePanel's OnOpenPanel directly with PanelType.Home and
        // plays to_home.
        if (isGameModes)
        {
            ChooseGameModel(PanelType.Home);
            BasePanel panel = SingletonMono<UIPanelManager>.instance.GetPanel(PanelName.HomePanel);
            panel.OnOpenPanel(PanelType.Home);

            PlayAnimator(curpanel);
        }
        else
        {
            // From the level list, Back returns to the mode list, resets chooseLevel's config type
            // and requests the interstitial ad under the timing type.
            ShowGameType(true);
            animator_home.Play("back_gamemode");
            chooseLevel.ResetLevelConfigType();

            Debug.Log("OpenAds_back");
            SingletonMono<GameADManager>.instance.ShowInterstitialVideoAd(InterstitialVideoAdType.timing.ToString());
        }
    }

}
