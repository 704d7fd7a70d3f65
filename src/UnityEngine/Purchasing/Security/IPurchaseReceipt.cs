/*
 * Read-only transaction, product and purchase-date properties that every implementing receipt must
 * expose.
 */
using System;

namespace UnityEngine.Purchasing.Security
{
	public interface IPurchaseReceipt
	{
		string transactionID { get; }
		string productID { get; }
		DateTime purchaseDate { get; }
	}
}
