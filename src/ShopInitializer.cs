/*
 * Prepares in-app products and reports purchase outcomes. InitProduct builds a fresh product list
 * from the JSON product entries whose platform_type is 2, each as a consumable. It then registers
 * PurchaseHandler on the Purchaser and passes it the list. On success, PurchaseHandler refreshes
 * the open shop's sol display if a shop is open, and it shows a success or failure dialog.
 */
using UnityEngine.Purchasing;
using FenteLio;
using System.Collections.Generic;
using System.Linq;

public class ShopInitializer : SingleMonoBehaviour<ShopInitializer>
{

	/// <summary>
	/// This list is static, so every instance shares it. InitProduct replaces it on each call and
	/// GetLocalProduct only adds to it, so InitProduct must run before GetLocalProduct.
	/// </summary>
	private static List<ProductInformation> productInformationList;

	//初始化产品信息
	private void GetLocalProduct()
	{
		List<ProductJson.ProductData> platformProductDataList = SingleMonoBehaviour<JsonManager>.GetInstance().productJson.data.Where(result => result.platform_type == 2).ToList();

		foreach (var item in platformProductDataList)
		{
			productInformationList.Add(CreateProduct(item.name, ProductType.Consumable, item.product_id));
		}
	}
	/// <summary>
	/// 调用这个方法初始化商品
	/// </summary>
	public void InitProduct()
	{
		productInformationList = new List<ProductInformation>();

		//获取本地产品资料
		GetLocalProduct();
		//向中心添加接收内容
		SingleMonoBehaviour<Purchaser>.GetInstance().unityAction = PurchaseHandler;
		//参数放到Purchaser的产品信息数组中
		SingleMonoBehaviour<Purchaser>.GetInstance().Init(productInformationList, false);
	}
	/// <summary>
	/// 購入結果を表示する
	/// </summary>
	private void PurchaseHandler(bool isSuccess, string info, Product product)
	{
		if (isSuccess)
		{
			// The result can come while no Shop is open (a late or replayed purchase).
			FenteLio.Shop shop = FindObjectOfType(typeof(FenteLio.Shop)) as FenteLio.Shop;
			if (shop != null) shop.solField.text = Model.GetInstance.UPDATE_INFO.player.sol.ToString();
			// The dialog comes from the MyPage singleton, so that page must exist whenever a
			// result arrives.
			SingleMonoBehaviour<FenteLio.MyPage>.GetInstance().ShowDialog<CommonDialog>().ShowMessage("購入成功", "購入成功しました。", false, true);
		}
		else
		{
			SingleMonoBehaviour<FenteLio.MyPage>.GetInstance().ShowDialog<CommonDialog>().ShowMessage("購入失敗", "購入失敗しました。", false, true);
		}
	}

	private ProductInformation CreateProduct(string productName, ProductType productType, string productId)
	{

		return new ProductInformation().Init(productName, productType, productId);
	}
}
