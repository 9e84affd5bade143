// Stand-in for the Google Play billing service's Android plug-in: every product has one price; a
// purchase is answered at once, not paid, unless a test has called PayNextPurchase; nothing was
// bought before, so a restore finds nothing.
using System;

namespace GooglePlayBilling
{
	public static class BillingService
	{
		static bool payNext;

		/// <summary>The SKU of a paid purchase.</summary>
		public static event Action<string> purchaseSucceededEvent;
		/// <summary>Why a purchase was not paid.</summary>
		public static event Action<string> purchaseFailedEvent;

		public static string GetPrice(string sku) { return "$0.99"; }

		public static void Purchase(string sku)
		{
			bool paid = payNext;
			payNext = false;
			Console.WriteLine("Billing: purchase of " + sku + (paid ? " paid" : " not paid"));
			if (paid) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(sku); }
			else if (purchaseFailedEvent != null) purchaseFailedEvent("not paid");
		}

		/// <summary>The SKUs bought before: none.</summary>
		public static string[] GetPurchasedSkus() { return new string[0]; }

		// Stand-in extra: only a test calls it; the next purchase is paid.
		public static void PayNextPurchase() { payNext = true; }
	}
}
