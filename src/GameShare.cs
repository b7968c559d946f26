/*
 * Gives a share button a once-per-day reward. A click records the time and starts the system
 * share. When the app returns from pause after that share, one ball is granted if more than 5
 * seconds passed and no reward was taken today. The gift icon is refreshed every frame from the
 * stored day string, so it hides as soon as the reward is recorded.
 */
using System;
using UnityEngine;

public class GameShare : MonoBehaviour
{
    public GameObject obj_gift;
    string key_ShareAward = "key_ShareAward";

    private void Update()
    {
        obj_gift.SetActive(GetShareState());
    }

    DateTime opentime;
    bool openshare = false;
    public void OnClickedShare()
    {
        opentime = InlandSdkTools.instance.NowTime;
        // Marks a share as pending so only the first resume after a share can pay out.
        openshare = true;
        InlandSdkTools.instance.Share(Application.productName);
    }

    void OnApplicationPause(bool pause)
    {
        if (!pause && openshare)
        {
            // Returning within 5 seconds earns nothing, and the pending share is still cleared
            // below.
            if ((InlandSdkTools.instance.NowTime - opentime).TotalSeconds > 5 && GetShareState())
            {
                SetShareState();
                SingletonMono<ConfigControl>.instance.AddBall(1);
            }
            openshare = false;
        }
    }

    void SetShareState()
    {
        // The whole date is stored, so the reward counts again on a later day.
        PlayerPrefs.SetString(key_ShareAward, InlandSdkTools.instance.NowTime.ToString("yyyyMMdd"));
    }

    bool GetShareState()
    {
        string lasttime = PlayerPrefs.GetString(key_ShareAward);
        // Compares day strings in yyyyMMdd form; an empty stored value never matches, so a player
        // who never shared sees the gift.
        return InlandSdkTools.instance.NowTime.ToString("yyyyMMdd") != lasttime;
    }
}
