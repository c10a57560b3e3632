// A stand-in for the app store's billing service, which can't be had here (see README.md). It
// answers "not bought" and refuses every purchase: nothing in the game, the host or a setting can
// mark a product bought. Only a test may, by adding to `bought` (internal, visible to the tests).
using System.Collections.Generic;

namespace AppStore
{
	public static class Billing
	{
		internal static readonly HashSet<string> bought = new HashSet<string>();

		/// <summary>Asks the store to buy the product; true when the store says it is bought.</summary>
		public static bool Purchase(string productId)
		{
			return IsPurchased(productId);
		}

		/// <summary>Asks the store whether the product was bought.</summary>
		public static bool IsPurchased(string productId)
		{
			return bought.Contains(productId);
		}
	}
}
