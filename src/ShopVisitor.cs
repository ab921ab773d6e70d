/*
 * Runs a purchase through a monthly spending check. Buy sets the limit logic's price, age range
 * and completion callback, then sends the API request. When the request completes, the product is
 * bought if charging is allowed; otherwise a limit dialog appears. In both cases checkComplete
 * receives the outcome.
 */
using UnityEngine;
using FenteLio;
using UnityEngine.Events;
public class ShopVisitor : MonoBehaviour
{

	public LimitLogic limitLogic;
	public UnityAction<bool,ProductJson.ProductData> checkComplete;
	//购买一个项目
	public void Buy(ProductJson.ProductData productData,int age_range)
	{
		// The callback is set before SendAPI so that it is already in place when the response
		// arrives. Each Buy call replaces any earlier callback.
		limitLogic.complete = delegate
		{
			var IsCanCharge = Model.GetInstance.API_INFO.can_charge;
            if (IsCanCharge)
            {
                SingleMonoBehaviour<Purchaser>.GetInstance().BuyProduct(productData.name);
            }
            else
            {
                SingleMonoBehaviour<GameInitialization>.GetInstance().commonDialog.ShowMessage("限度額超過", "１ヶ月の上限金額を超えるため購入することはできません。", false, true);
            }

			if (checkComplete != null) checkComplete(IsCanCharge, productData);
		};
        limitLogic.price = productData.jpy_amount;
        limitLogic.age_range = age_range;
		limitLogic.SendAPI();
	}
}
