using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the full game unlock and the hint pack through the store. Lives in scene 0 and is kept across
/// scenes; other components reach it through Instance.
/// </summary>
public class Purchaser : MonoBehaviour, IStoreListener
{
	public const string UnlockFullGameProductId = "unlockfullgame";
	public const string Pack20HintsProductId = "pack20hints";

	public enum PurchaseResult
	{
		Completed,
		Failed
	}

	public static Purchaser Instance;

	/// <summary>
	/// Product id, price and currency code of each purchase the store completed.
	/// </summary>
	public UnityAction<string, double, string> OnProductPurchaseCompleted = (productId, price, currencyCode) => { };
	public UnityAction OnProductPurchaseFailed = () => { };

	private IStoreController storeController;
	private IExtensionProvider storeExtensions;
	private PurchaseResult? lastPurchaseResult;

	void Awake()
	{
		Instance = this;
		DontDestroyOnLoad(gameObject);

		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		builder.AddProduct(UnlockFullGameProductId, ProductType.NonConsumable);
		builder.AddProduct(Pack20HintsProductId, ProductType.Consumable);
		UnityPurchasing.Initialize(this, builder);
	}

	public bool WasUnlockFullGameProductBought()
	{
		if (storeController == null)
		{
			return false;
		}
		Product product = storeController.products.WithID(UnlockFullGameProductId);
		return product != null && product.hasReceipt;
	}

	/// <summary>
	/// Null until the store has answered.
	/// </summary>
	public string GetUnlockFullGameProductLocalizedPriceString()
	{
		return GetLocalizedPriceString(UnlockFullGameProductId);
	}

	/// <summary>
	/// Waits for the store, then yields the product's price string as its last value.
	/// </summary>
	public IEnumerator WaitForProductLocalizedPrice(string productId)
	{
		while (storeController == null)
		{
			yield return null;
		}
		yield return GetLocalizedPriceString(productId);
	}

	public void BuyUnlockFullGameProduct()
	{
		BuyProduct(UnlockFullGameProductId);
	}

	/// <summary>
	/// Buys the product and yields a PurchaseResult as its last value once the store has answered.
	/// </summary>
	public IEnumerator BuyConsumableProductAndWait(string productId)
	{
		lastPurchaseResult = null;
		BuyProduct(productId);
		while (!lastPurchaseResult.HasValue)
		{
			yield return null;
		}
		yield return lastPurchaseResult.Value;
	}

	/// <summary>
	/// Only Apple's stores restore purchases; elsewhere there is nothing to restore.
	/// </summary>
	public void RestorePurchases()
	{
		if (storeController == null)
		{
			Debug.Log("RestorePurchases: the store is not initialized");
			return;
		}
		if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases: not supported on " + Application.platform);
			return;
		}
		storeExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(result => Debug.Log("RestorePurchases: " + result));
	}

	private string GetLocalizedPriceString(string productId)
	{
		if (storeController == null)
		{
			return null;
		}
		Product product = storeController.products.WithID(productId);
		return product == null ? null : product.metadata.localizedPriceString;
	}

	private void BuyProduct(string productId)
	{
		Product product = storeController == null ? null : storeController.products.WithID(productId);
		if (product == null || !product.availableToPurchase)
		{
			Debug.Log("BuyProduct: " + productId + " is not available");
			lastPurchaseResult = PurchaseResult.Failed;
			OnProductPurchaseFailed();
			return;
		}
		storeController.InitiatePurchase(product);
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		storeController = controller;
		storeExtensions = extensions;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		Debug.Log("Store initialization failed: " + error);
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		Product product = args.purchasedProduct;
		lastPurchaseResult = PurchaseResult.Completed;
		OnProductPurchaseCompleted(product.definition.id, (double)product.metadata.localizedPrice, product.metadata.isoCurrencyCode);
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		Debug.Log("Purchase of " + product.definition.id + " failed: " + failureReason);
		lastPurchaseResult = PurchaseResult.Failed;
		OnProductPurchaseFailed();
	}
}
