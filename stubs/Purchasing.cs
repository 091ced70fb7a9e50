// Stand-in for Unity IAP's billing (UnityEngine.Purchasing): only what IAP calls. The store answers
// unpaid: it declines every purchase unless a test's own call sets StoreStandIn.paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		NonConsumable
	}

	public enum PurchaseProcessingResult
	{
		Complete
	}

	public enum PurchaseFailureReason
	{
		UserCancelled
	}

	public interface IExtensionProvider
	{
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			Product product = new Product();
			product.definition.id = id;
			products.Add(product);
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id;
	}

	public class ProductMetadata
	{
		/// <summary>
		/// A fixed price; Unity IAP takes it from the store.
		/// </summary>
		public string localizedPriceString = "0.99$";
	}

	public class Product
	{
		public ProductDefinition definition = new ProductDefinition();
		public ProductMetadata metadata = new ProductMetadata();
	}

	public class ProductCollection
	{
		public Product[] all;
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct;
	}

	public class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StoreStandIn store = new StoreStandIn();
			store.listener = listener;
			store.products.all = builder.products.ToArray();
			// OnInitialized runs before Initialize returns, and InitiatePurchase also answers
			// before it returns; Unity IAP answers both later, asynchronously.
			listener.OnInitialized(store, null);
		}
	}

	public class StoreStandIn : IStoreController
	{
		public static bool paid;
		internal IStoreListener listener;
		ProductCollection collection = new ProductCollection();

		public ProductCollection products
		{
			get { return collection; }
		}

		public void InitiatePurchase(Product product)
		{
			if(paid)
			{
				PurchaseEventArgs e = new PurchaseEventArgs();
				e.purchasedProduct = product;
				listener.ProcessPurchase(e);
			}
			else
			{
				listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
			}
		}
	}
}
