/*
 * Opens the settings panel through the UI panel manager when its button is clicked.
 */
using UnityEngine;

public class GameSetting : MonoBehaviour
{
    
    public void OnClickedSetting()
    {
        SingletonMono<UIPanelManager>.instance.OpenPanel(PanelName.SettingPanel);
    }
}
