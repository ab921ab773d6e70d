/*
 * Serializable product description for Unity IAP; Init builds and returns a new instance instead
 * of filling the one it is called on.
 */
using UnityEngine;
using UnityEngine.Purchasing;

[System.Serializable]
public class ProductInformation
{
	public string productName;
	public ProductType productType;
	public string productId;
	public IDs ids;

    public ProductInformation Init(string productName,ProductType productType,string productId){

		ProductInformation productInformation = new ProductInformation();
		productInformation.productName  = productName;
		productInformation.productType  = productType;
		productInformation.productId    = productId;
		// The same productId is registered under both the Apple App Store and Google Play store
		// names, so both stores share one identifier.
		productInformation.ids          = new IDs(){ {productInformation.productId, AppleAppStore.Name}, 	{productInformation.productId, GooglePlay.Name}};
        return productInformation;
    }
}
