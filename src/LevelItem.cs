/*
 * Displays one level button with its number and a normal or locked colour scheme. A click reports
 * the level id through a static event shared by every instance, and the listener decides what to
 * do.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour {

    [SerializeField]
    Text text_levelidx;
    [SerializeField]
    Image img_color;
    [SerializeField]
    Image img_case;

    [SerializeField]
    Color lock_text;
    [SerializeField]
    Color lock_light ;
    [SerializeField]
    Color lock_case ;

    CircleData leveldata;

    public void SetValue(CircleData data, Color color ,bool islock)
    {
        leveldata = data;
        text_levelidx.text = leveldata.id;

        // Unlocked buttons take the colour passed in, with white text and case; locked ones use
        // the three inspector colours.
        if (!islock)
        {
            img_color.color = color;
            text_levelidx.color = Color.white;
            img_case.color = Color.white;
        }
        else
        {
            text_levelidx.color = lock_text;
            img_case.color = lock_case;
            img_color.color = lock_light;
        }
    }

    /// <summary>
    /// Static, so one subscription receives clicks from every LevelItem.
    /// </summary>
    public static event System.Action<int> eventChooseLevel;
    public void OnClickedLevel()
    {
        // With no subscriber the click does nothing; locked buttons still raise the event and
        // leave the unlock check to the listener.
        if (eventChooseLevel != null)
        {
            eventChooseLevel(int.Parse(leveldata.id));
        }
    }

}
