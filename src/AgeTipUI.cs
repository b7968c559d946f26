/*
 * Secondary panel showing the age restriction notice; Start wires the close button to ClosePanel,
 * and opening the panel passes its arguments straight to the base panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 年龄限制提示的二级界面
/// </summary>
public class AgeTipUI : BasePanel
{
    public const string NAME = "AgeTipUI";

    public Button Btn_BtnClose;
    private void BindingBtnEvent()
    {
        Btn_BtnClose.onClick.AddListener(BtnEvnt_BtnClose);
    }
    private void BtnEvnt_BtnClose()
    {
        ClosePanel();
    }
    private void Start()
    {
        BindingBtnEvent();
    }
    public override void OnOpenPanel(params object[] obj)
    {
        base.OnOpenPanel(obj);
    }
}
