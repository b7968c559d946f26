/*
 * Toggles sound with one button. Each change is written to ConfigControl and the icon is read back
 * from its stored volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameVolume : MonoBehaviour
{
    [SerializeField]
    Sprite spr_open;
    [SerializeField]
    Sprite spr_close;
    [SerializeField]
    Image img_volume;

    bool curvolum;
    void Start()
    {
        // Applies the stored volume setting before the icon reads it.
        SingletonMono<ConfigControl>.instance.UpdateVolume();
        UpdateVolum();
    }

    public void OnClickedVolume()
    {
        curvolum = !curvolum;
        if (curvolum)
        {
            SingletonMono<ConfigControl>.instance.OpenVolume();
        }
        else
        {
            SingletonMono<ConfigControl>.instance.CloseVolume();
        }
        UpdateVolum();
    }

    void UpdateVolum()
    {
        // The flag is overwritten from the stored volume, so the icon shows the real state even if
        // the open or close call did not change it.
        curvolum = SingletonMono<ConfigControl>.instance.GetVolume() > 0;

        if (curvolum)
        {
            img_volume.sprite = spr_open;
        }
        else
        {
            img_volume.sprite = spr_close;
        }
    }
}
