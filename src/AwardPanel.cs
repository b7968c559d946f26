using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An award with its title and content; claiming it gives the award and closes.
/// </summary>
public class AwardPanel : BasePanel
{
    public Text text_title;
    public Text text_content;

    AwardType awardtype;

    /// <summary>
    /// Opened with (string, title, content, AwardType).
    /// </summary>
    public override void OnOpenPanel(params object[] obj)
    {
        base.OnOpenPanel(obj);
        text_title.text = obj[1].ToString();
        text_content.text = obj[2].ToString();
        awardtype = (AwardType)obj[3];
    }

    public void OnClickedGet()
    {
        switch (awardtype)
        {
            case AwardType.LoginInterval:
                SingletonMono<ConfigControl>.instance.AddBall(1);
                break;
            default:
                break;
        }
        ClosePanel();
    }
}
