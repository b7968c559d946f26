using UnityEngine;

/// <summary>
/// A panel that UIPanelManager opens and closes.
/// </summary>
public class BasePanel : MonoBehaviour
{
    public PanelName panelName;

    /// <summary>
    /// 打开面板调用
    /// </summary>
    public virtual void OnOpenPanel(params object[] obj)
    {
    }

    /// <summary>
    /// 关闭面板调用
    /// </summary>
    public virtual void OnClosePanel(params object[] obj)
    {
    }

    public void ClosePanel()
    {
        SingletonMono<UIPanelManager>.instance.ClosePanel(panelName);
    }
}
