/*
 * Start skips setup once a store is ready; otherwise it adds the three ids as non-consumable
 * products, and OnInitialized keeps the controller in statics that later IAP objects and the
 * static buyButton share. buyButton(num) buys the product at index num of the controller's list,
 * or raises fail while no store is ready. A purchase raises purchaseComplete with its id; Remove
 * Ads first sets the ads preference to 1 and raises successBuy.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases; the products stand in the order that the buttons pass as num.
/// </summary>
public class IAP : MonoBehaviour, IStoreListener
{
	public static event Action fail;
	public static event Action successBuy;
	public static event Action<string> purchaseComplete;
	public static bool isInitialized;
	public static IStoreController m_Controller;
	static string[] productIds = { "Remove Ads", "Buy pod 1", "Buy pod 2" };

	void Start()
	{
		if(isInitialized)
		{
			return;
		}
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach(string id in productIds)
		{
			builder.AddProduct(id, ProductType.NonConsumable);
		}
		UnityPurchasing.Initialize(this, builder);
	}

	public static void buyButton(int num)
	{
		if(isInitialized)
		{
			m_Controller.InitiatePurchase(m_Controller.products.all[num]);
		}
		else if(fail!=null)
		{
			fail();
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		m_Controller=controller;
		isInitialized=true;
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		string id=e.purchasedProduct.definition.id;
		if(id=="Remove Ads")
		{
			PlayerPrefs.SetInt("ads",1);
			if(successBuy!=null)
			{
				successBuy();
			}
		}
		if(purchaseComplete!=null)
		{
			purchaseComplete(id);
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
	{
		print(product.definition.id+" failed: "+reason);
		if(fail!=null)
		{
			fail();
		}
	}
}
