/*
 * Shows how far the player has got in one game type, counting normal and hard levels together.
 * Level totals come from GetCircleValue and passes from GetPassNum.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameTypeItem : MonoBehaviour
{
    public Text text_rate;
    public Text text_progress;
    public void SetValue(GameType gametype)
    {
        List<CircleData> allNomalData = SingletonMono<ConfigControl>.instance.GetCircleValue(gametype, LevelConfigType.Nomal);
        List<CircleData> allHardData = SingletonMono<ConfigControl>.instance.GetCircleValue(gametype, LevelConfigType.Hard);
        int total = allNomalData.Count + allHardData.Count;
        int passnomalnum = SingletonMono<ConfigControl>.instance.GetPassNum(gametype, LevelConfigType.Nomal);
        int passhardnum = SingletonMono<ConfigControl>.instance.GetPassNum(gametype, LevelConfigType.Hard);
        int passnum = passnomalnum + passhardnum;

        text_progress.text = string.Format("{0}/{1}", passnum, total);
        // Integer percentage truncates: 7 passed of 40 shows 17%; total must be nonzero, as
        // integer division by zero throws.
        text_rate.text = string.Format("{0}%", passnum * 100 / total);
    }
}
