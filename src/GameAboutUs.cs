/*
 * Runs the About section. It swaps its content with a back button, and on every enable it shows
 * the QQ and WeChat entries only when the SDK reports them available and writes the app version.
 * Its buttons call the phone, copy contact details or join a group through InlandSdkTools.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameAboutUs : MonoBehaviour
{
    public GameObject obj_ui;
    public GameObject obj_back;
    public GameObject obj_qq;
    public GameObject obj_wechat;
    public Text text_version;

    private void OnEnable()
    {
        // Runs on each enable, so SDK visibility flags and the version are rechecked whenever the
        // section reappears.
        UpdateUI();
    }

    void UpdateUI()
    {
        obj_qq.SetActive(InlandSdkTools.instance.ShowState("qqgroup"));
        obj_wechat.SetActive(InlandSdkTools.instance.ShowState("wechat"));
        text_version.text = "版本:" + Application.version;
    }

    public void OnClickedOpen()
    {
        obj_back.SetActive(false);
        obj_ui.SetActive(true);
    }

    public void OnClickedClose()
    {
        obj_back.SetActive(true);
        obj_ui.SetActive(false);
    }

    public void OnClickedPhone()
    {
        InlandSdkTools.instance.CallPhone("000-00000000");
    }

    public void OnClickedMail()
    {
        // The confirmation tip appears only if the copy call reports success; a failed copy shows
        // nothing.
        if (InlandSdkTools.instance.CopyContent("support@studio.example"))
        {
            SingletonMono<UIPanelManager>.instance.OpenTipPanel(UITips.TipsType.Ok, null, "复制support@studio.example成功", string.Empty);
        }
    }

    public void OnClickedWechat()
    {
        if (InlandSdkTools.instance.CopyContent("Studio-Official"))
        {
            SingletonMono<UIPanelManager>.instance.OpenTipPanel(UITips.TipsType.Ok, null, "复制Studio-Official成功，请前往微信搜索关注！超多游戏福利尽在官方公众号，等你来领哦~", string.Empty);
        }
    }

    public void OnClickedQQ()
    {
        InlandSdkTools.instance.joinQQGroup("123456");
    }
}
