/*
 * Shows a tutorial overlay with text picked by game type, until FinishGuide stores a PlayerPrefs
 * key that suppresses it from then on. Closing the guide starts the game panel's timing if that
 * panel is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoviceGuide : SingletonMono<NoviceGuide>
{
    public GameObject obj_guide;
    public Text text_content;

    private bool guidestate;
    private string key_guide = "key_guide";

    /// <summary>
    /// Indexed by the GameType value, so there must be an entry for every type passed to OpenGuide.
    /// </summary>
    private string[] contents = new string[]
    {
        "点击屏幕任意位置，发射一个球击碎发亮的屏障以及中心圈圈，注意不要撞击到灰色的屏障。",
        "点击屏幕任意位置，发射一个球击碎发亮的屏障以及中心圈圈，注意不要撞击到灰色的屏障。",
        "点击屏幕任意位置，发射一个球击碎发亮的屏障以及中心圈圈，注意不要撞击到灰色的屏障。",
        "点击屏幕任意位置，让星体撞碎发亮的屏障以及中心圈圈，注意不要撞击到灰色的屏障。"
    };

    protected override void Start()
    {
        base.Start();

        // The guide starts hidden, and this call also starts game timing if the game panel is
        // already open.
        CloseGuide();
    }

    public void OpenGuide(GameType gametype)
    {
        if (!PlayerPrefs.HasKey(key_guide))
        {
            text_content.text = contents[(int)gametype];
            obj_guide.SetActive(true);

            guidestate = true;
        }
    }
    public void FinishGuide()
    {
        // Only stores the key; hiding the overlay is left to CloseGuide.
        PlayerPrefs.SetInt(key_guide, 1);
    }
    public void CloseGuide()
    {
        obj_guide.SetActive(false);
        guidestate = false;

        if (SingletonMono<UIPanelManager>.instance.PanelIsOpen(PanelName.GamePanel))
        {
            GamePanel.instance.StartTiming();
        }
    }

    public bool GuideState()
    {
        return guidestate;
    }
}
