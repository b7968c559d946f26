/*
 * Shows a pop-up with the number of items gained, through a singleton. The pop-up is hidden at
 * start, replaced by each ShowEffect call, and dismissed by any key, mouse or touch press.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetItemsEffct : SingletonMono<GetItemsEffct>
{
    public GameObject obj_eff;
    public Text text_num;

    // Use this for initialization
    protected override void Start()
    {
        // The base Start runs first, before the effect is hidden.
        base.Start();
        CloseEffect();
    }
    public void ShowEffect(int num)
    {
        CloseEffect();
        text_num.text = num.ToString();
        obj_eff.SetActive(true);
    }

    void Update()
    {
        // anyKeyDown also counts mouse buttons, so any click closes the pop-up on the frame it
        // happens.
        if (Input.anyKeyDown)
        {
            CloseEffect();
        }
    }

    public void CloseEffect()
    {
        obj_eff.SetActive(false);
    }
}
