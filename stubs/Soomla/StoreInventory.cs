// Stands in for Soomla Store's inventory (Soomla.Store.StoreInventory) and its exception: balances
// kept in memory (fresh at each SoomlaStore.Initialize); buying goes through the item's purchase type.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreInventory
    {
        private static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

        /// <summary>
        /// Buys the item with its purchase type. A market item is cancelled as unpaid
        /// (OnMarketPurchaseStarted, then OnMarketPurchaseCancelled) unless a test paid it.
        /// Unknown item: VirtualItemNotFoundException.
        /// </summary>
        public static void BuyItem(string itemId, string payload = "")
        {
            VirtualItem item = SoomlaStore.GetItem(itemId);
            var purchasable = item as PurchasableVirtualItem;
            if (purchasable == null || purchasable.PurchaseType == null)
                throw new InvalidOperationException("The item " + itemId + " can not be bought.");
            purchasable.PurchaseType.Buy(payload);
        }

        internal static void Reset() { balances.Clear(); }

        internal static int Balance(string itemId)
        {
            int balance;
            return balances.TryGetValue(itemId, out balance) ? balance : 0;
        }

        /// <summary>Adds amount (negative to take; the balance stays at least 0) and answers the new balance.</summary>
        internal static int Change(string itemId, int amount)
        {
            int balance = Math.Max(0, Balance(itemId) + amount);
            balances[itemId] = balance;
            return balance;
        }
    }

    public class VirtualItemNotFoundException : Exception
    {
        public VirtualItemNotFoundException(string lookupBy, string lookupVal)
            : base("Virtual item was not found when searching with " + lookupBy + "=" + lookupVal) { }
    }
}
