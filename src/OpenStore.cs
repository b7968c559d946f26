/*
 * Store button widget. It opens the store panel when rewarded ads or payments are enabled. Each
 * frame it shows a gift marker when a shop reward video can be watched now: the cooldown is over,
 * rewarded ads are on, ads are included and a video is ready, the same test StorePanel uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenStore : MonoBehaviour
{
    public GameObject obj_gift;

    private void OnEnable()
    {
        SingletonMono<GameADManager>.instance.UpdateAwardtypeShop(); ;
    }

    public void OnClickedOpenStore()
    {
        bool show = SingletonMono<GameADManager>.instance.IncludeAD && SingletonMono<GameADManager>.instance.IncentiveAd;
        bool storepay = InlandSdkTools.instance.ShowState("pay_estimate");
        if (show || storepay)
        {
            SingletonMono<UIPanelManager>.instance.OpenPanel(PanelName.StorePanel);
        }
    }

    private void Update()
    {
        UpdateGift();
    }

    private void UpdateGift()
    {
        // The marker is optional; without it only the click behaviour remains.
        if (obj_gift == null)
        {
            return;
        }
        if (SingletonMono<GameADManager>.instance.AwardADWaitTime <= 0 && SingletonMono<GameADManager>.instance.IncentiveAd && SingletonMono<GameADManager>.instance.IncludeAD && SingletonMono<GameADManager>.instance.awardtype_shop)
        {
            obj_gift.SetActive(true);
        }
        else
        {
            obj_gift.SetActive(false);
        }
    }
}
