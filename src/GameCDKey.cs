/*
 * Opens and closes a redemption-code form and passes the typed code to
 * PurchaserManager.UseRedemptionCode.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCDKey : MonoBehaviour
{
    public GameObject obj_ui;
    public GameObject obj_back;

    public InputField input_cdkey;

    public void OnClickedOpen()
    {
        obj_back.SetActive(false);
        obj_ui.SetActive(true);
    }

    public void OnClickedClose()
    {
        obj_back.SetActive(true);
        obj_ui.SetActive(false);
        // Clearing the field on close means the form always reopens empty.
        input_cdkey.text = string.Empty;
    }

    public void OnClickedCDKEY()
    {
        // Sends the raw text as typed, including an empty string.
        SingleInstance<PurchaserManager>.instance.UseRedemptionCode(input_cdkey.text);
    }

}
