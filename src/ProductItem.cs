/*
 * One paid coin product row showing name, description and yen price. A click opens a coin purchase
 * dialog. On completion it calls refreshProduct with "0" and then hands the product data to
 * purchase.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using FenteLio;

/// <summary>
/// ブーケ商品
/// </summary>
public class ProductItem : MonoBehaviour
{
    public Image iconField;
    public Text nameField;
    public Text descriptionField;
    public Text solField;

    private ProductJson.ProductData productData;

    public UnityAction<string> refreshProduct;

    public UnityAction<ProductJson.ProductData> purchase;

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="productData"></param>
    public void Init(ProductJson.ProductData productData)
    {
        this.productData = productData;
        nameField.text = productData.name;
        descriptionField.text = productData.description;
        solField.text = string.Format("{0}{1}", productData.jpy_amount, "円");
    }

    public void ButtonHandler()
    {
        var dialog = SingleMonoBehaviour<MyPage>.GetInstance().ShowDialog<SOLPurechaseDialog>();
        // The amount sent is paid plus free coins. For example, 100 coin and 20 free_coin send
        // 120.
        dialog.Purechase(productData.coin + productData.free_coin, CompleteHandler, productData.name, productData.description);
    }

    private void CompleteHandler()
    {
        if (refreshProduct != null)
        {
            refreshProduct.Invoke("0");
        }
        if (purchase != null)
        {
            purchase.Invoke(productData);
        }
    }
}
