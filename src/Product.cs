
/// <summary>
/// 商品
/// </summary>
public class Product
{
    /// <summary>
    /// Public fields only, with no behaviour, checks or defaults beyond the language's zero and
    /// null.
    /// </summary>
    public string productId;
    public string productType;
    public string productName;
    public string productDesc;
    public string productCategory;
    public int price;
    public int num;
}
