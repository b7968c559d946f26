/*
 * One purchasable row in the store. SetValue binds a product and shows its price. A buy click goes
 * to PurchaserManager only when the SDK's "pay_estimate" switch allows payment; otherwise alert
 * text 36 appears.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreItem : MonoBehaviour
{
    private Product product;

    public Text text_productName;

    public Text text_productDesc;

    public Text text_price;

    public void SetValue(Product _product)
    {
        product = _product;
        // The price is shown after a yuan sign exactly as stored; the name and description texts
        // are not filled here.
        text_price.text = string.Format("￥{0}", product.price);
    }

    public void OnClickedBuy()
    {
        if (PayState())
        {
            SingleInstance<PurchaserManager>.instance.BuyProductID(product);
        }
    }

    private bool PayState()
    {
        if (!InlandSdkTools.instance.ShowState("pay_estimate"))
        {
            SingletonMono<UIPanelManager>.instance.OpenPanel(PanelName.Alert, SingletonMono<LanguageManager>.instance.GetTextById("36"));
            return false;
        }
        return true;
    }
}
