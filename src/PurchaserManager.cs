/*
 * Keeps the in-game store of three ball packs and turns SDK purchase, pay-check and redemption
 * results into granted goods. Initialize must run before a purchase or any grant, because the
 * product table is created there. A purchase sets a buying flag, and OnPurchaseSuccess grants
 * goods only while it is set. CheckPayCallBack grants without that check. Granting adds balls
 * through ConfigControl, records the pack price and reports the order complete to the SDK.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 计费逻辑
/// </summary>
public class PurchaserManager : SingleInstance<PurchaserManager>
{
    public static float NOAD_MONETARY
    {
        get
        {
            // Read from the SDK on every access; nothing is cached here.
            return InlandSdkTools.instance.GetNoAdAmount();
        }
    }

    /// <summary>
    /// Null until Initialize runs, and GetAllProduct returns it as is.
    /// </summary>
    Product[] StoreProduct;

    public Product[] GetAllProduct()
    {
        return StoreProduct;
    }

    public void Initialize()
    {
        // Repeat calls leave the existing table untouched.
        if (IsInitialized())
        {
            return;
        }
        StoreProduct = new Product[3];

        // Ids 1 to 3 cost 3, 6 and 10 and give 5, 12 and 30 balls.
        StoreProduct[0] = IniProduct("1", "游戏道具", "5球道具", "获得5球道具", 3, 5);
        StoreProduct[1] = IniProduct("2", "游戏道具", "12球道具", "获得12球道具", 6, 12);
        StoreProduct[2] = IniProduct("3", "游戏道具", "30球道具", "获得30球道具", 10, 30);

    }

    private Product IniProduct(string productId, string productType, string productName, string productDesc,int price,int num)
    {
        return new Product
        {
            price = price,
            productDesc = productDesc,
            productId = productId,
            productName = productName,
            productType = productType,
            num = num
        };
    }

    private bool IsInitialized()
    {
        return StoreProduct != null;
    }

    private string key_allMonetary = "key_allMonetary";
    public float GetAllMonetary()
    {
        return InlandSdkTools.instance.GetPayAmount();
    }

    private void AddMonetary(float value)
    {
        // Reads the total from the SDK, adds value, writes the sum to PlayerPrefs under
        // key_allMonetary, then notifies listeners. With a total of 6 and a pack price of 10, the
        // stored value is 16.
        float old = GetAllMonetary();
        PlayerPrefs.SetFloat(key_allMonetary, old + value);
        if (eventUpdateAllMonetary != null)
        {
            eventUpdateAllMonetary();
        }
    }

    public static event System.Action eventUpdateAllMonetary;


    private bool buying = false;
    public void BuyProductID(Product product)
    {
        if (IsInitialized())
        {
            buying = true;
            InlandSdkTools.instance.BuyProduct(product);
        }
        else
        {
            Debug.Log("初始化失败");
        }
    }

    public void OnPurchaseSuccess(string productId)
    {
        Debug.Log("购买成功回调" + productId);
        // A success with no pending purchase is ignored, and only a success clears the flag.
        if (buying)
        {
            AddGoodsByProductID(productId, false);
            buying = false;
        }
    }

    public void OnPurchaseFailed(string msg)
    {
        Debug.Log("购买失败回调" + msg);
    }

    /// <summary>
    /// Runs the id 4 redemption path from the Inspector context menu.
    /// </summary>
    [ContextMenu("TestProduct")]
    public void TestProduct()
    {
        UseRedemptionSuccess("4");
    }

    public void CheckPayCallBack(string productId)
    {
        // true is reported to the SDK as a re-order.
        AddGoodsByProductID(productId, true);
    }


    private void AddGoodsByProductID(string productId, bool state)
    {
        // An empty id grants nothing. Any other id, even one not in StoreProduct, still resets the
        // ad counter and adds balls, but only a listed id adds its price and is reported complete.
        if (productId == string.Empty) return;
        //调用激励广播对局数重置方法
        SingletonMono<ConfigControl>.instance.ResetLoginTimeContinuousForAD();
        SingletonMono<ConfigControl>.instance.AddBallByProductId(productId);
        // StoreProduct is read without an initialization check here, so Initialize must have run
        // first.
        for (int i = 0; i < StoreProduct.Length; i++)
        {
            if (productId == StoreProduct[i].productId)
            {
                AddMonetary(StoreProduct[i].price);              
            
                InlandSdkTools.instance.reportOrderComplete(StoreProduct[i].productId, state);
                break;
            }
        }

    }

    public void UseRedemptionCode(string code)
    {
        InlandSdkTools.instance.UseCDKEY(code);
    }

    public void UseRedemptionSuccess(string productId)
    {
        Debug.Log("CDKEY兑换成功" + productId);
        SingletonMono<ConfigControl>.instance.AddBallByProductId(productId);
        // Id 4 also sets every level of each GameType, for level config types 0 and 1, to state 0.
        // Levels are numbered from 1, so ten entries give levels 1 to 10.
        if (productId == "4")
        {
            for (int gt = 0; gt < (int)GameType.Count; gt++)
            {
                GameType gameType = (GameType)gt;
                for (int lct = 0; lct < 2; lct++)
                {
                    LevelConfigType type = (LevelConfigType)lct;
                    var datas = SingletonMono<ConfigControl>.instance.GetCircleValue(gameType, type);
                    for (int i = 1; i <= datas.Count; i++)
                    {
                        var state = 0;
                        SingletonMono<ConfigControl>.instance.SetLevelState(gameType, type, i, state);
                    }
                }
            }
        }
    }

    public void UseRedemptionFailed(string msg)
    {
        Debug.Log("CDKEY兑换失败:" + msg);
        // Shows an alert with a fixed message asking for a valid code.
        SingletonMono<UIPanelManager>.instance.OpenPanel(PanelName.Alert, "请输入有效的兑换码");
    }
}
