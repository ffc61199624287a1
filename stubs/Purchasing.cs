// Stands in for Unity IAP (UnityEngine.Purchasing), the store's in-app purchase service, which can't be had here.
// It knows the products it is given and answers every purchase as not paid (PaymentDeclined);
// only a test's own call of UnityPurchasing.setPaid(true) makes it answer paid.
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }

	public class Product {
		public string id;
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct;
	}

	public interface IStoreListener {
		void OnInitialized (IStoreController controller);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product product, PurchaseFailureReason reason);
	}

	public interface IStoreController {
		Product[] products { get; }
		void InitiatePurchase (string productId);
	}

	public class ConfigurationBuilder {
		internal List<Product> products = new List<Product> ();

		public static ConfigurationBuilder Instance () {
			return new ConfigurationBuilder ();
		}

		public ConfigurationBuilder AddProduct (string id, ProductType type) {
			products.Add (new Product { id = id });
			return this;
		}
	}

	public static class UnityPurchasing {
		static bool paid;

		// for tests only: the store answers purchases as paid
		public static void setPaid (bool b) {
			paid = b;
		}

		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder) {
			listener.OnInitialized (new Store (listener, builder.products.ToArray ()));
		}

		class Store : IStoreController {
			IStoreListener listener;
			public Product[] products { get; }

			public Store (IStoreListener listener, Product[] products) {
				this.listener = listener;
				this.products = products;
			}

			public void InitiatePurchase (string productId) {
				Product product = System.Array.Find (products, p => p.id == productId);
				if (paid) listener.ProcessPurchase (new PurchaseEventArgs { purchasedProduct = product });
				else listener.OnPurchaseFailed (product, PurchaseFailureReason.PaymentDeclined);
			}
		}
	}
}
