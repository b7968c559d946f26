using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen of one level: its data, its music pitch, its number and its clock.
/// </summary>
public class GamePanel : BasePanel
{
    public static GamePanel instance;

    public Text text_level;
    public Text text_time;

    GameType gametype;
    LevelConfigType configtype;
    int levelidx;
    CircleData leveldata;
    bool timing;
    float usetime;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Opened with (GameType, LevelConfigType, level).
    /// </summary>
    public override void OnOpenPanel(params object[] obj)
    {
        base.OnOpenPanel(obj);
        gametype = (GameType)obj[0];
        configtype = (LevelConfigType)obj[1];
        levelidx = (int)obj[2];
        leveldata = SingletonMono<ConfigControl>.instance.GetCircleValueByLevelId(gametype, configtype, levelidx.ToString());
        SingletonMono<SoundManager>.instance.SetPitchByLayer(0, leveldata.pitch);
        text_level.text = leveldata.id;
        timing = false;
        usetime = 0;
        UpdateTime();
        // The clock waits while the novice guide is up; NoviceGuide.CloseGuide starts it.
        SingletonMono<NoviceGuide>.instance.OpenGuide(gametype);
        if (!SingletonMono<NoviceGuide>.instance.GuideState())
        {
            StartTiming();
        }
    }

    public void StartTiming()
    {
        timing = true;
    }

    void Update()
    {
        if (timing)
        {
            usetime += Time.deltaTime;
            UpdateTime();
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnClickedBack();
        }
    }

    void UpdateTime()
    {
        int seconds = (int)usetime;
        text_time.text = string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// Back to the mode's level list.
    /// </summary>
    public void OnClickedBack()
    {
        SingletonMono<UIPanelManager>.instance.OpenPanel(PanelName.ChoosePanel, PanelType.Level);
        ClosePanel();
    }
}
