/*
 * Keeps one panel instance per PanelName. OpenPanel instantiates Prefab/<name> under PanelParent
 * on first use and records its name so that BasePanel.ClosePanel can find it. It then activates
 * the panel and passes it the open arguments. Later opens reuse the cached instance. ClosePanel
 * calls OnClosePanel and deactivates a panel only if it is currently active.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens each panel from Prefab/&lt;name&gt; once, under PanelParent, and shows or hides it after.
/// </summary>
public class UIPanelManager : SingletonMono<UIPanelManager>
{
    public RectTransform PanelParent;

    Dictionary<PanelName, BasePanel> allpanel = new Dictionary<PanelName, BasePanel>();

    public BasePanel OpenPanel(PanelName name, params object[] obj)
    {
        BasePanel panel = GetPanel(name);
        if (panel == null)
        {
            GameObject prefab = Resources.Load<GameObject>("Prefab/" + name);
            panel = AppConst.CreateObject(PanelParent, prefab).GetComponent<BasePanel>();
            panel.panelName = name;
            allpanel[name] = panel;
        }
        panel.gameObject.SetActive(true);
        panel.OnOpenPanel(obj);
        return panel;
    }

    public void ClosePanel(PanelName name)
    {
        if (PanelIsOpen(name))
        {
            BasePanel panel = GetPanel(name);
            panel.OnClosePanel();
            panel.gameObject.SetActive(false);
        }
    }

    public bool PanelIsOpen(PanelName name)
    {
        BasePanel panel = GetPanel(name);
        // A panel counts as open when its cached object is active itself; the state of its parents
        // is not checked.
        return panel != null && panel.gameObject.activeSelf;
    }

    public BasePanel GetPanel(PanelName name)
    {
        BasePanel panel;
        allpanel.TryGetValue(name, out panel);
        return panel;
    }

    /// <summary>
    /// Opens the Alert panel in the given button layout.
    /// </summary>
    public void OpenTipPanel(UITips.TipsType type, System.Action<UITips.TipsBtnType> callback, string content, string title = "")
    {
        // The as cast gives null when the Alert prefab's BasePanel is not a UITips.
        UITips tips = OpenPanel(PanelName.Alert) as UITips;
        tips.OnOpenTipsPanel(type, callback, content, title);
    }
}
