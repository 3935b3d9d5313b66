// Stands in for the engine's in-app purchasing (UnityEngine.Purchasing): a stand-in store with a small price
// table. Initialize reports the builder's products on a later frame; a purchase answers unpaid
// (OnPurchaseFailed) unless a test has set StandInStore.PaysForTest, and then ProcessPurchase runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { UserCancelled }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product item, PurchaseFailureReason r);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IExtensionProvider { T GetExtension<T>(); }
	public interface IAppleExtensions { }
	public interface IGooglePlayConfiguration { void SetPublicKey(string key); }

	public class ProductDefinition { public string id; public ProductType type; }
	public class ProductMetadata { public string localizedPriceString; }
	public class Product { public ProductDefinition definition; public ProductMetadata metadata; public string receipt; }
	public class ProductCollection { public Product[] all; }
	public class PurchaseEventArgs { public Product purchasedProduct; }

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly StandInStore store = new StandInStore();
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

		/// <summary>
		/// Configure and GetExtension just cast the one store object to T, so asking for a type the
		/// store does not implement throws InvalidCastException.
		/// </summary>
		public T Configure<T>() { return (T)(object)store; }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition { id = id, type = type });
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) { builder.store.Initialize(listener, builder.products); }
	}

	public class StandInStore : IStoreController, IExtensionProvider, IGooglePlayConfiguration, IAppleExtensions
	{
		public static bool PaysForTest;

		// The store's price table, by the end of the product id.
		static readonly string[][] prices = {
			new[] { "crystal_001", "¥120" }, new[] { "crystal_002", "¥240" }, new[] { "crystal_003", "¥600" },
			new[] { "crystal_004", "¥960" }, new[] { "crystal_005", "¥1,480" }
		};

		IStoreListener listener;

		public ProductCollection products { get; private set; }

		/// <summary>
		/// The key is only logged and never kept, so no receipt is checked against it.
		/// </summary>
		public void SetPublicKey(string key) { Debug.Log("Store public key set"); }

		public T GetExtension<T>() { return (T)(object)this; }

		internal void Initialize(IStoreListener l, List<ProductDefinition> defs)
		{
			listener = l;
			Engine.Post(() => {
				// Unity IAP keeps every defined product in the collection; here a product whose id
				// ends with no table entry is dropped, and if none match, initialization fails
				// with NoProductsAvailable.
				var known = defs.Select(d => new { d, price = prices.FirstOrDefault(p => d.id.EndsWith(p[0])) }).Where(x => x.price != null);
				products = new ProductCollection { all = known.Select(x => new Product { definition = x.d, metadata = new ProductMetadata { localizedPriceString = x.price[1] } }).ToArray() };
				if (products.all.Length == 0) l.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				else l.OnInitialized(this, this);
			});
		}

		public void InitiatePurchase(string productId)
		{
			// An id missing from products.all makes First throw InvalidOperationException here,
			// where Unity IAP reports the failure through OnPurchaseFailed.
			var p = products.all.First(x => x.definition.id == productId);
			bool pays = PaysForTest;
			Debug.Log("Store purchase " + productId + (pays ? ": paid" : ": not paid"));
			Engine.Post(() => {
				if (!pays) {
					listener.OnPurchaseFailed(p, PurchaseFailureReason.UserCancelled);
					return;
				}
				p.receipt = "{\"Store\":\"StandIn\",\"TransactionID\":\"" + Guid.NewGuid().ToString("N") + "\"}";
				// The result ProcessPurchase returns is ignored.
				listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = p });
			});
		}
	}
}
