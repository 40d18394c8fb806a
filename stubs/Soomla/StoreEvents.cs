// Stands in for Soomla Store's event hub (Soomla.Store.StoreEvents): static events the stand-in store
// raises synchronously, from the call that causes them.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
    public static class StoreEvents
    {
        public static event Action OnSoomlaStoreInitialized;
        /// <summary>
        /// Nothing in this stub raises this event or the others without a Raise method below:
        /// billing support, store errors, deferred purchases, refunds, verification, item purchase
        /// start, equipping, upgrades and currency balance changes. Handlers of these never run
        /// here, while the SDK raises them as billing, purchases and the inventory change.
        /// </summary>
        public static event Action OnBillingSupported;
        public static event Action OnBillingNotSupported;
        public static event Action<int> OnUnexpectedStoreError;

        public static event Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        /// <summary>A market purchase was paid: item, payload, extra details.</summary>
        public static event Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase;
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
        public static event Action<PurchasableVirtualItem, string> OnMarketPurchaseDeferred;
        public static event Action<PurchasableVirtualItem> OnMarketRefund;
        public static event Action<PurchasableVirtualItem> OnVerificationStarted;
        public static event Action<List<MarketItem>> OnMarketItemsRefreshFinished;

        public static event Action<PurchasableVirtualItem> OnItemPurchaseStarted;
        /// <summary>The item was given after its purchase: item, payload.</summary>
        public static event Action<PurchasableVirtualItem, string> OnItemPurchased;

        public static event Action<EquippableVG> OnGoodEquipped;
        public static event Action<EquippableVG> OnGoodUnEquipped;
        public static event Action<VirtualGood, UpgradeVG> OnGoodUpgrade;
        /// <summary>currency, new balance, amount added (negative when taken).</summary>
        public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged;
        /// <summary>good, new balance, amount added (negative when taken).</summary>
        public static event Action<VirtualGood, int, int> OnGoodBalanceChanged;

        public static event Action OnRestoreTransactionsStarted;
        public static event Action<bool> OnRestoreTransactionsFinished;

        internal static void RaiseSoomlaStoreInitialized() { if (OnSoomlaStoreInitialized != null) OnSoomlaStoreInitialized(); }
        internal static void RaiseMarketItemsRefreshFinished(List<MarketItem> items) { if (OnMarketItemsRefreshFinished != null) OnMarketItemsRefreshFinished(items); }
        internal static void RaiseMarketPurchaseStarted(PurchasableVirtualItem item) { if (OnMarketPurchaseStarted != null) OnMarketPurchaseStarted(item); }
        internal static void RaiseMarketPurchase(PurchasableVirtualItem item, string payload, Dictionary<string, string> extra) { if (OnMarketPurchase != null) OnMarketPurchase(item, payload, extra); }
        internal static void RaiseMarketPurchaseCancelled(PurchasableVirtualItem item) { if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled(item); }
        internal static void RaiseItemPurchased(PurchasableVirtualItem item, string payload) { if (OnItemPurchased != null) OnItemPurchased(item, payload); }
        internal static void RaiseGoodBalanceChanged(VirtualGood good, int balance, int added) { if (OnGoodBalanceChanged != null) OnGoodBalanceChanged(good, balance, added); }
        internal static void RaiseRestoreTransactionsStarted() { if (OnRestoreTransactionsStarted != null) OnRestoreTransactionsStarted(); }
        internal static void RaiseRestoreTransactionsFinished(bool success) { if (OnRestoreTransactionsFinished != null) OnRestoreTransactionsFinished(success); }
    }
}
