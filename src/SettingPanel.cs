/*
 * Settings panel that resets on each open to the main settings view. The CD-key and about-content
 * sections are hidden, and the about entry follows the SDK's "kefu" switch.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : BasePanel {
    public GameObject obj_cdkey;
    public GameObject obj_aboutcontent;
    public GameObject obj_setting;

    public GameObject obj_about;
	
	/// <summary>
	/// 打开面板调用
	/// </summary>
	/// <param name="obj"></param>
	public override void OnOpenPanel(params object[] obj)
	{
		base.OnOpenPanel(obj);
        UpdateUI();
	}

    private void UpdateUI()
    {
        obj_about.SetActive(InlandSdkTools.instance.ShowState("kefu"));
        obj_cdkey.SetActive(false);
        obj_aboutcontent.SetActive(false);
        obj_setting.SetActive(true);
    }
}
