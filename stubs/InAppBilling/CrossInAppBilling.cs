// Stand-in for Plugin.InAppBilling (the app-store billing plugin, not served here): only the members the game calls.
// The store always answers unpaid: it connects, lists no purchases, and a purchase is not made.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
	/// <summary>
	/// Only InAppPurchase is defined here, while the plugin's ItemType also has Subscription.
	/// </summary>
	public enum ItemType
	{
		InAppPurchase
	}

	/// <summary>
	/// Only Purchased is defined here, while the plugin's PurchaseState has more, such as canceled
	/// and pending.
	/// </summary>
	public enum PurchaseState
	{
		Purchased
	}

	public class InAppBillingPurchase
	{
		public string ProductId { get; set; }
		public string PurchaseToken { get; set; }
		public PurchaseState State { get; set; }
	}

	public class InAppBillingPurchaseException : Exception
	{
		public InAppBillingPurchaseException(string message) : base(message)
		{
		}
	}

	public interface IInAppBilling
	{
		bool InTestingMode { get; set; }
		Task<bool> ConnectAsync(bool enablePendingPurchases = true);
		Task DisconnectAsync();
		Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);
		Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType);
		Task<bool> ConsumePurchaseAsync(string productId, string purchaseToken);
		Task<bool> FinalizePurchaseAsync(params string[] purchaseTokens);
	}

	public static class CrossInAppBilling
	{
		public static IInAppBilling Current { get; } = new UnpaidStore();
	}

	internal class UnpaidStore : IInAppBilling
	{
		public bool InTestingMode { get; set; }

		public Task<bool> ConnectAsync(bool enablePendingPurchases = true) => Task.FromResult(true);

		public Task DisconnectAsync() => Task.CompletedTask;

		public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType) => Task.FromResult(Enumerable.Empty<InAppBillingPurchase>());

		public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType) => Task.FromResult<InAppBillingPurchase>(null);

		public Task<bool> ConsumePurchaseAsync(string productId, string purchaseToken) => Task.FromResult(false);

		public Task<bool> FinalizePurchaseAsync(params string[] purchaseTokens) => Task.FromResult(false);
	}
}
