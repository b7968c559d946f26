/*
 * Modal message box with three button layouts: a single Ok, or Sure and Cancel in one of two
 * button sets. OnOpenTipsPanel sets the layout, title, text and an optional callback, and the
 * callback receives the chosen button before the panel closes. Opened as a panel with one
 * argument, it shows that text as a plain Ok message.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITips : BasePanel
{
    #region Enums
    public enum TipsType
    {
        Ok,
        SureCancel,
        CancelSure
    }
    public enum TipsBtnType
    {
        OK,
        Cancel,
        Sure
    }

    #endregion

    #region Properties
    public Text text_title;
    public Text text_tips;
    public Button btn_sure;
    public Button btn_cancle;
    public Button btn_ok;
    public Button btn_sure2;
    public Button btn_cancle2;

    /// <summary>
    /// Callback for the most recent open. Each OnOpenTipsPanel call replaces it, so a second open
    /// before the first closes drops the earlier callback.
    /// </summary>
    private System.Action<TipsBtnType> func;
    #endregion
    private void Start()
    {
        Canvas canvas = GetComponentInChildren<Canvas>();
        // With overrideSorting set, the tip's Canvas uses its own sorting order instead of its
        // parent's.
        canvas.overrideSorting = true;
    }
    #region ButtonsEvent

    /// <summary>
    /// Opened as Alert with one message, it shows that message in the Ok layout.
    /// </summary>
    public override void OnOpenPanel(params object[] obj)
    {
        base.OnOpenPanel(obj);
        // With no arguments, the layout, text and callback from any earlier open are kept.
        if (obj.Length > 0)
        {
            OnOpenTipsPanel(TipsType.Ok, null, obj[0].ToString());
        }
    }

    public void OnOpenTipsPanel(TipsType ttype, System.Action<TipsBtnType> tfunc, string content, string title = "")
    {
        ShowBtnType(ttype);
        text_title.text = title;
        text_tips.text = content;
        func = tfunc;
    }

    public void OnClickedCancel()
    {
        if (func != null)
        {
            // The callback runs before ClosePanel, so it can act while this panel is still open.
            func(TipsBtnType.Cancel);
        }
        ClosePanel();
    }
    public void OnClickedSure()
    {
        if (func != null)
        {
            func(TipsBtnType.Sure);
        }
        ClosePanel();
    }
    public void OnClickedOk()
    {
        // The Ok button never invokes the callback, even when one was supplied.
        ClosePanel();
    }
    #endregion

    void ShowBtnType(TipsType ttype)
    {
        // Each layout shows its own buttons and hides all others, so no buttons from an earlier
        // open remain. SureCancel uses the first pair and CancelSure the second; any other value
        // leaves the buttons unchanged.
        switch (ttype)
        {
            case TipsType.Ok:
                btn_ok.gameObject.SetActive(true);
                btn_cancle.gameObject.SetActive(false);
                btn_sure.gameObject.SetActive(false);
                btn_cancle2.gameObject.SetActive(false);
                btn_sure2.gameObject.SetActive(false);
                break;
            case TipsType.SureCancel:
                btn_ok.gameObject.SetActive(false);
                btn_cancle.gameObject.SetActive(true);
                btn_sure.gameObject.SetActive(true);
                btn_cancle2.gameObject.SetActive(false);
                btn_sure2.gameObject.SetActive(false);
                break;
            case TipsType.CancelSure:
                btn_ok.gameObject.SetActive(false);
                btn_cancle.gameObject.SetActive(false);
                btn_sure.gameObject.SetActive(false);
                btn_cancle2.gameObject.SetActive(true);
                btn_sure2.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
}
