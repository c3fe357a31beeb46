// Stand-in for Xamarin.InAppBilling and the Play store's billing service, which is not rebuilt:
// the store answers every purchase unpaid (Answer stays null), so nothing is ever owned.
// Only a test may replace Answer to act as a paying store.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace Xamarin.InAppBilling
{
	public class Product
	{
		public string ProductId { get; set; }
		public string Price { get; set; }
		public string Title { get; set; }
	}

	public class Purchase
	{
		public string ProductId { get; set; }
		public int PurchaseState { get; set; }
		public string PurchaseToken { get; set; }
	}

	public delegate void OnConnectedDelegate ();

	public class InAppBillingServiceConnection
	{
		readonly Activity activity;

		public InAppBillingServiceConnection (Activity activity, string publicKey)
		{
			this.activity = activity;
		}

		public bool Connected { get; private set; }
		public InAppBillingHandler BillingHandler { get; private set; }
		public event OnConnectedDelegate OnConnected;

		public void Connect ()
		{
			Host.Looper.Post (_ => {
				if (!Host.Connected)
					return;
				Connected = true;
				BillingHandler = new InAppBillingHandler (activity);
				OnConnected?.Invoke ();
			}, null);
		}

		public void Disconnect () => Connected = false;
	}

	public class InAppBillingHandler
	{
		public const int PurchaseRequestCode = 1001;

		/// The store's answer to a purchase: null (unpaid) unless a test sets it.
		public static Func<Product, Purchase> Answer;
		static readonly List<Purchase> owned = new List<Purchase> ();
		readonly Activity activity;
		Product pending;

		internal InAppBillingHandler (Activity activity) { this.activity = activity; }

		public event Action<int, Bundle> OnGetProductsError;
		public event Action<Bundle> OnInvalidOwnedItemsBundleReturned;
		public event Action<int, string> OnProductPurchasedError;
		public event Action<int, string> OnPurchaseConsumedError;
		public event Action<string> InAppBillingProcesingError;
		public event Action<int, Purchase, string, string> OnProductPurchased;

		/// The store's catalogue: every product asked for, priced by its place in the request.
		public Task<IList<Product>> QueryInventoryAsync (IList<string> skuList, string itemType) =>
			Task.FromResult<IList<Product>> (skuList.Select ((sku, i) => new Product { ProductId = sku, Title = sku, Price = "$" + (i * 2 + 0.99m) }).ToList ());

		public void BuyProduct (Product product)
		{
			pending = product;
			Host.Print ("billing: purchase screen for " + product.ProductId + " (" + product.Price + ")");
			Host.Looper.Post (_ => activity.DeliverResult (PurchaseRequestCode, Result.Ok, new Intent ("billing")), null);
		}

		public void HandleActivityResult (int requestCode, Result resultCode, Intent data)
		{
			if (requestCode != PurchaseRequestCode || pending == null)
				return;
			var purchase = Answer?.Invoke (pending);
			if (purchase == null) {
				Host.Print ("billing: " + pending.ProductId + " not paid");
				OnProductPurchasedError?.Invoke (1, pending.ProductId);
			} else {
				lock (owned)
					owned.Add (purchase);
				OnProductPurchased?.Invoke (0, purchase, purchase.ProductId, "");
			}
			pending = null;
		}

		public IList<Purchase> GetPurchases (string itemType)
		{
			lock (owned)
				return owned.ToList ();
		}

		public bool ConsumePurchase (Purchase purchase)
		{
			lock (owned)
				return owned.Remove (purchase);
		}
	}
}
