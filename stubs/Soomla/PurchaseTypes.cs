// Stands in for Soomla Store's ways to pay for an item (Soomla.Store.PurchaseType, PurchaseWithMarket)
// and the market's product (Soomla.Store.MarketItem). The market answers
// unpaid: a market purchase is cancelled unless a test called SoomlaStore.TestPayNextPurchase().
using System.Collections.Generic;
using System.Globalization;

namespace Soomla.Store
{
    public abstract class PurchaseType
    {
        /// <summary>The item this purchase type pays for (set by the item's constructor).</summary>
        public PurchasableVirtualItem AssociatedItem { get; internal set; }

        public abstract void Buy(string payload);
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem { get; private set; }

        public PurchaseWithMarket(string productId, double price)
        {
            MarketItem = new MarketItem(productId, price);
        }

        /// <summary>
        /// OnMarketPurchaseStarted, then OnMarketPurchaseCancelled (unpaid); when a test paid it:
        /// OnMarketPurchase, the item given once (balance event), OnItemPurchased.
        /// </summary>
        public override void Buy(string payload)
        {
            PurchasableVirtualItem item = AssociatedItem;
            StoreEvents.RaiseMarketPurchaseStarted(item);
            if (!SoomlaStore.TakeTestPayment())
            {
                StoreEvents.RaiseMarketPurchaseCancelled(item);
                return;
            }
            StoreEvents.RaiseMarketPurchase(item, payload, new Dictionary<string, string>());
            item.Give(1);
            StoreEvents.RaiseItemPurchased(item, payload);
        }
    }

    /// <summary>A product of the market, priced as the catalogue declares it (in US dollars).</summary>
    public class MarketItem
    {
        public string ProductId { get; private set; }
        public string MarketPriceAndCurrency { get; private set; }

        public MarketItem(string productId, double price)
        {
            ProductId = productId;
            MarketPriceAndCurrency = "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
