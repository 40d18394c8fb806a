// Stands in for Soomla Store's entry point (Soomla.Store.SoomlaStore) and the catalogue interface
// (Soomla.Store.IStoreAssets). Billing answers unpaid: every market purchase is cancelled, unless a
// test has called SoomlaStore.TestPayNextPurchase() (a hook of this stand-in, not of the SDK).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        VirtualGood[] GetGoods();
    }

    public static class SoomlaStore
    {
        private static readonly Dictionary<string, VirtualItem> items = new Dictionary<string, VirtualItem>();
        private static bool payNextPurchase;

        public static bool Initialized { get; private set; }

        /// <summary>
        /// Takes the catalogue's goods (item ids must be unique), starts a fresh in-memory inventory,
        /// raises OnSoomlaStoreInitialized, then OnMarketItemsRefreshFinished with the market items of
        /// the catalogue at the prices it declares. Calling it again replaces the catalogue.
        /// </summary>
        public static bool Initialize(IStoreAssets storeAssets)
        {
            if (storeAssets == null) throw new ArgumentNullException("storeAssets");
            items.Clear();
            foreach (VirtualItem item in storeAssets.GetGoods() ?? new VirtualGood[0])
            {
                if (item == null || string.IsNullOrEmpty(item.ItemId))
                    throw new ArgumentException("A store item has no item id.");
                if (items.ContainsKey(item.ItemId))
                    throw new ArgumentException("Two store items have the item id " + item.ItemId + ".");
                items.Add(item.ItemId, item);
            }
            StoreInventory.Reset();
            Initialized = true;
            Debug.Log("SoomlaStore initialized (stand-in, billing answers unpaid): " + items.Count + " items");
            StoreEvents.RaiseSoomlaStoreInitialized();
            StoreEvents.RaiseMarketItemsRefreshFinished(items.Values.OfType<PurchasableVirtualItem>()
                .Select(i => i.PurchaseType).OfType<PurchaseWithMarket>().Select(p => p.MarketItem).ToList());
            return true;
        }

        /// <summary>Nothing was ever paid, so there is nothing to restore: started, then finished.</summary>
        public static void RestoreTransactions()
        {
            StoreEvents.RaiseRestoreTransactionsStarted();
            StoreEvents.RaiseRestoreTransactionsFinished(Initialized);
        }

        /// <summary>
        /// Only tests call this (the stand-in's hook, not part of the SDK): the next market purchase
        /// is paid, and raises the success events once as the SDK would. Later ones are unpaid again.
        /// </summary>
        public static void TestPayNextPurchase()
        {
            payNextPurchase = true;
        }

        internal static bool TakeTestPayment()
        {
            bool paid = payNextPurchase;
            payNextPurchase = false;
            return paid;
        }

        internal static VirtualItem GetItem(string itemId)
        {
            VirtualItem item;
            if (itemId == null || !items.TryGetValue(itemId, out item))
                throw new VirtualItemNotFoundException("itemId", itemId);
            return item;
        }
    }
}
