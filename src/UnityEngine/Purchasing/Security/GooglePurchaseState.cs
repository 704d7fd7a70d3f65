/*
 * Gives names to the integer purchase state codes 0, 1 and 2.
 */
namespace UnityEngine.Purchasing.Security {
	public enum GooglePurchaseState : int {
		Purchased = 0,
		Cancelled = 1,
		Refunded = 2,
    }
}
