/*
 * Store panel that combines paid products with a watch-an-ad reward button. Products are bound
 * once in Start. The no-ad and play-ad sections and the monetary slider are refreshed on each
 * enable. Every frame it reads GameADManager's cooldown to show either an mm:ss countdown or the
 * gift marker, and it sizes the background to the content. A successful shop video ends in
 * GameADManager granting a ball and restarting the 600-second cooldown.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorePanel : BasePanel
{
    public StoreItem[] allitem;

    public GameObject obj_noad;

    public GameObject obj_playad;

    public Button btn_playad;

    public Text text_playadTime;

    public RectTransform rect_bg;
    public RectTransform rect_content;
    public GameObject obj_gift;

    public Slider slider_monetary;

    private void Start()
    {
        IniStoreItem();
    }

    private void OnEnable()
    {
        PurchaserManager.eventUpdateAllMonetary += UpdateMonetary;
        SingletonMono<GameADManager>.instance.UpdateAwardtypeShop();
        UpdateMonetary();


        // The remove-ads section needs both the SDK ad-tip flag and the "removead" switch.
        obj_noad.SetActive(InlandSdkTools.instance.ShowAdTip() && InlandSdkTools.instance.ShowState("removead"));
        obj_playad.SetActive(SingletonMono<GameADManager>.instance.IncentiveAd && SingletonMono<GameADManager>.instance.IncludeAD);

        UpdateBGSize();
    }

    private void UpdateBGSize()
    {
        Vector2 size = rect_content.sizeDelta;
        // The background is 80 units wider and taller than the content.
        size.x += 80;
        size.y += 80;
        rect_bg.sizeDelta = size;
    }

    private void OnDisable()
    {
        PurchaserManager.eventUpdateAllMonetary -= UpdateMonetary;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ClosePanel();
        }
        UpdatePlayAdState();
        // Recomputed every frame, so the background follows any change in the content's size.
        UpdateBGSize();
    }

    private void UpdatePlayAdState()
    {
        int waittime = SingletonMono<GameADManager>.instance.AwardADWaitTime;
        if (waittime > 0)
        {
            // Example: a waittime of 125 shows "02:05". The gift stays hidden for the whole
            // cooldown.
            text_playadTime.text = string.Format("{0:D2}:{1:D2}", waittime / 60, waittime % 60);
            obj_gift.SetActive(false);
        }
        else
        {
            text_playadTime.text = string.Empty;
            UpdateGift();
        }
    }

    private void UpdateGift()
    {
        // This only ever activates the gift. After the cooldown, a gift that is hidden stays
        // hidden until every condition holds, and a gift already shown stays shown.
        if (SingletonMono<GameADManager>.instance.AwardADWaitTime <= 0 && SingletonMono<GameADManager>.instance.IncentiveAd && SingletonMono<GameADManager>.instance.IncludeAD && SingletonMono<GameADManager>.instance.awardtype_shop)
        {
            obj_gift.SetActive(true);
        }
    }

    private void IniStoreItem()
    {
        bool storepay = InlandSdkTools.instance.ShowState("pay_estimate");
        Product[] products = SingleInstance<PurchaserManager>.instance.GetAllProduct();
        // Binds products to slots in order and stops at the shorter array; unmatched slots keep
        // their scene state. All bound slots are shown or hidden together by the payment switch.
        for (int i = 0; i < products.Length && i < allitem.Length; i++)
        {
            allitem[i].SetValue(products[i]);
            allitem[i].gameObject.SetActive(storepay);
        }
    }

    public void OnClickedPlayAD()
    {
        // Without network only the no-network alert shows.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            SingletonMono<UIPanelManager>.instance.OpenPanel(PanelName.Alert, SingletonMono<LanguageManager>.instance.GetTextById("1"));
            return;
        }
        SingletonMono<GameADManager>.instance.UpdateAwardtypeShop(); ;
        // Both the cooldown and SDK readiness must pass. Otherwise a fixed retry-later alert
        // appears, and no video load is requested from here.
        if (SingletonMono<GameADManager>.instance.AwardADWaitTime <= 0 && SingletonMono<GameADManager>.instance.awardtype_shop)
        {
            SingletonMono<GameADManager>.instance.PlayAwardVideo(AwardAdType.shop.ToString());
        }
        else
        {
            SingletonMono<UIPanelManager>.instance.OpenPanel(PanelName.Alert, "广告请求异常，请稍后重试");
        }
    }
    
    public void UpdateMonetary()
    {
        // The slider value is the total monetary amount divided by 6; what that means on screen
        // depends on the slider's configured range.
        slider_monetary.value = SingleInstance<PurchaserManager>.instance.GetAllMonetary() / 6;
    }
    public void OnClickedExitSDK()
    {
        InlandSdkTools.instance.ExitSDK();
    }
    public void OnClickedGotoMarket()
    {
        InlandSdkTools.instance.GotoMarket();
    }
}
