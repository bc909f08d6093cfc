// Stand-in for Unity IAP (UnityEngine.Purchasing) and the app store behind it. The store answers unpaid:
// every purchase is declined and a restore finds nothing. Only a test's own call to
// Store.ApprovePurchasesForTest makes it approve; then the product has a receipt.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable }

	public enum PurchaseProcessingResult { Complete }

	public enum InitializationFailureReason { PurchasingUnavailable }

	public enum PurchaseFailureReason { PaymentDeclined }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public class ProductDefinition
	{
		public string id;
		public ProductType type;
	}

	public class ProductMetadata
	{
		public string localizedPriceString;
		public decimal localizedPrice;
		public string isoCurrencyCode;
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
		public bool availableToPurchase;
		public bool hasReceipt;
	}

	public class ProductCollection
	{
		readonly List<Product> products;

		internal ProductCollection(List<Product> products) { this.products = products; }

		public Product WithID(string id) { return products.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; internal set; }
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			definitions.Add(new ProductDefinition { id = id, type = type });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) { Store.Initialize(listener, builder); }
	}

	/// <summary>
	/// The app store: products priced from its catalogue, receipts it has granted.
	/// </summary>
	public class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		static bool approve;
		static readonly HashSet<string> receipts = new HashSet<string>();
		readonly IStoreListener listener;

		public ProductCollection products { get; private set; }

		Store(IStoreListener listener) { this.listener = listener; }

		/// <summary>
		/// For tests only: the store approves the purchases that follow.
		/// </summary>
		public static void ApprovePurchasesForTest() { approve = true; }

		internal static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener);
			var list = new List<Product>();
			foreach (ProductDefinition definition in builder.definitions)
			{
				Catalogue.Price price;
				bool known = Catalogue.Prices.TryGetValue(definition.id, out price);
				list.Add(new Product
				{
					definition = definition,
					availableToPurchase = known,
					hasReceipt = receipts.Contains(definition.id),
					metadata = known ? new ProductMetadata { localizedPrice = price.amount, isoCurrencyCode = price.currency, localizedPriceString = price.text } : new ProductMetadata(),
				});
			}
			store.products = new ProductCollection(list);
			// Calls back at once, before Initialize returns; the real UnityPurchasing.Initialize
			// returns first and reports OnInitialized later.
			listener.OnInitialized(store, store);
		}

		public void InitiatePurchase(Product product)
		{
			// Until a test approves, every purchase fails as PaymentDeclined with no payment flow;
			// the real store shows its own purchase screen.
			if (!approve)
			{
				Debug.Log("[store] purchase of " + product.definition.id + " declined");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			Debug.Log("[store] purchase of " + product.definition.id + " approved");
			product.hasReceipt = true;
			if (product.definition.type != ProductType.Consumable)
				receipts.Add(product.definition.id);
			// The returned PurchaseProcessingResult is ignored here, whereas the real IAP keeps a
			// purchase answered with Pending open until it is confirmed.
			listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
		}

		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

		/// <summary>
		/// Reports success at once and replays no purchase; on Apple the real restore calls
		/// ProcessPurchase for each restored transaction first.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback)
		{
			Debug.Log("[store] restore found nothing");
			callback(true);
		}

		static void ResetStandIn()
		{
			approve = false;
			receipts.Clear();
		}
	}
}
