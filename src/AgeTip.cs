/*
 * Button handler that opens the age tip panel through the shared UI panel manager.
 */
using UnityEngine;

public class AgeTip : MonoBehaviour
{
    public void OnClick_AgeTip()
    {
        SingletonMono<UIPanelManager>.instance.OpenPanel(PanelName.AgeTipUI);
    }
}
