using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using FenteLio;

/// <summary>
/// Unity IAP wrapper. Products are registered under their name with product_id as the store ID.
/// A paid product's receipt goes to the server (charge/update_coin) before unityAction reports
/// success, so the SOL shown afterwards is read from the reply in Model.
/// </summary>
public class Purchaser : SingleMonoBehaviour<Purchaser>, IStoreListener
{
	public UnityAction<bool, string, Product> unityAction;

	private IStoreController mStoreController;

	private PurchaseLogic mPurchaseLogic;

	protected override void Awake()
	{
		base.Awake();
		mPurchaseLogic = gameObject.AddComponent<PurchaseLogic>();
	}

	/// <summary>
	/// The only caller (ShopInitializer.InitProduct) passes false for b and nothing in the
	/// project tells what it selects, so it changes nothing here.
	/// </summary>
	public void Init(List<ProductInformation> list, bool b)
	{
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (var item in list)
		{
			builder.AddProduct(item.productName, item.productType, item.ids);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public void BuyProduct(string name)
	{
		if (mStoreController == null)
		{
			if (unityAction != null) unityAction(false, PurchaseFailureReason.PurchasingUnavailable.ToString(), null);
			return;
		}
		Product product = mStoreController.products.WithID(name);
		if (product == null || !product.availableToPurchase)
		{
			if (unityAction != null) unityAction(false, PurchaseFailureReason.ProductUnavailable.ToString(), product);
			return;
		}
		mStoreController.InitiatePurchase(product);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		mStoreController = controller;
		isInited = true;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.LogWarning("Store initialization failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Product product = e.purchasedProduct;
		// The receipt is Unity's {"Store","TransactionID","Payload"}; a Google Play payload
		// carries the signed data and its signature.
		var payload = JsonUtility.FromJson<ReceiptPayload>(JsonUtility.FromJson<Receipt>(product.receipt).Payload);
		mPurchaseLogic.currency = product.metadata.isoCurrencyCode;
		mPurchaseLogic.signed_data = payload.json;
		mPurchaseLogic.signature = payload.signature;
		mPurchaseLogic.receipt = product.receipt;
		mPurchaseLogic.product_id = product.definition.storeSpecificId;
		mPurchaseLogic.complete = delegate
		{
			mStoreController.ConfirmPendingPurchase(product);
			if (unityAction != null) unityAction(true, product.definition.id, product);
		};
		mPurchaseLogic.SendAPI();
		// Pending until the server has taken the receipt; the store hands an unconfirmed
		// purchase back on the next start.
		return PurchaseProcessingResult.Pending;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		if (unityAction != null) unityAction(false, reason.ToString(), product);
	}

	[Serializable]
	private class Receipt
	{
		public string Payload;
	}

	[Serializable]
	private class ReceiptPayload
	{
		public string json;
		public string signature;
	}
}
