/*
 * Connects the game to the Soomla store. The first manager to wake becomes Instance and, one
 * second later, initializes the store with TTGameAssetStore. While it is enabled it listens to
 * Soomla's static StoreEvents, and most of its handlers only log. The products list maps each game
 * product to a store item id and a price text. PurchaseProduct buys through that id, and
 * onMarketPurchase maps the bought item back to a product and raises onInAppPurchaseSuccess. A
 * cancel raises both OnPurchaseCancel and onInAppPurchaseFail, and a market refresh writes the
 * store's prices into the list, which GetProductPrice then returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;

/// <summary>
/// Serializable, so the products list can be filled in the Unity inspector; each entry is looked up
/// either by iapProduct or by productId.
/// </summary>
[System.Serializable]
public class ProductAndId
{
    /// <summary>
    /// The product this store id and price belong to.
    /// </summary>
    public InAppPurchaseManager.InAppProducts iapProduct;
    /// <summary>
    /// The store item id: PurchaseProduct passes it to StoreInventory.BuyItem, onMarketPurchase
    /// matches it against the bought item's ItemId, and the price refresh resolves it through
    /// StoreInfo to a market product id.
    /// </summary>
    public string productId;
    /// <summary>
    /// Holds whatever text was set on the entry until onMarketItemsRefreshFinished overwrites it
    /// with the market's price-and-currency string.
    /// </summary>
    public string productPrice;
}

public class InAppPurchaseManager : MonoBehaviour
{
    #region Static Part of Class

    /// <summary>
    /// Set only by the first manager's Awake; this class never resets it.
    /// </summary>
    public static InAppPurchaseManager Instance;

    public delegate void PurchaseSuccess(InAppPurchaseManager.InAppProducts iapProduct);
    /// <summary>
    /// Static, so its handlers stay attached to the class itself until they are removed; the
    /// store's purchase path raises onInAppPurchaseSuccess, not this event.
    /// </summary>
    public static event PurchaseSuccess OnPurchaseSuccess;
    public void RaisePurchaseSuccess(InAppPurchaseManager.InAppProducts iapProduct)
    {
        // If there are subscribers event are not set to null
        if (OnPurchaseSuccess != null)
            OnPurchaseSuccess(iapProduct);
    }

    public delegate void PurchaseCancel();
    /// <summary>
    /// Raised by onMarketPurchaseCancelled just before onInAppPurchaseFail.
    /// </summary>
    public static event PurchaseCancel OnPurchaseCancel;
    public void RaisePurchaseCancel()
    {
        // If there are subscribers event are not set to null
        if (OnPurchaseCancel != null)
            OnPurchaseCancel();
    }

    public delegate void InAppPurchaseSuccess(InAppPurchaseManager.InAppProducts purchase, InAppPurchaseManager.InAppProductsTypes inAppProductType);
    /// <summary>
    /// Raised by onMarketPurchase with the matched product and whether the bought item is
    /// consumable.
    /// </summary>
    public static event InAppPurchaseSuccess onInAppPurchaseSuccess;

    public delegate void InAppPurchaseFail(string error);
    /// <summary>
    /// Raised in this class only on a market cancel, with a fixed message.
    /// </summary>
    public static event InAppPurchaseFail onInAppPurchaseFail;

    #endregion

    #region Variables

    [SerializeField] public List<ProductAndId> products;

    #endregion

    #region MonoBehaviour Callbacks

    /// <summary>
    /// A later copy does not become Instance and does not start the store, but Unity still calls
    /// its OnEnable, so its handlers are subscribed too.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            //If I am the first instance, make me the Singleton
            Instance = this;

            StartCoroutine(DoIniteSoomla());
        }
    }

    IEnumerator DoIniteSoomla()
    {
        // WaitForSeconds counts scaled time, so while Time.timeScale is zero the store is not
        // initialized.
        yield return new WaitForSeconds(1f);

        Init();
    }

    void Init()
    {
        Debug.Log("InitializeSoomla");

        SoomlaStore.Initialize(new TTGameAssetStore());
    }

    void OnEnable()
    {
        // Each += here has a matching -= in OnDisable. StoreEvents are static, so a handler left
        // attached would keep calling into a disabled manager; any handler added here must also be
        // removed there.
        StoreEvents.OnMarketPurchase += onMarketPurchase;
        StoreEvents.OnMarketRefund += onMarketRefund;
        StoreEvents.OnItemPurchased += onItemPurchased;
        StoreEvents.OnGoodEquipped += onGoodEquipped;
        StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
        StoreEvents.OnGoodUpgrade += onGoodUpgrade;
        StoreEvents.OnBillingSupported += onBillingSupported;
        StoreEvents.OnBillingNotSupported += onBillingNotSupported;
        StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
        StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
        StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
        StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
        StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
        StoreEvents.OnMarketPurchaseDeferred += onMarketPurchaseDeferred;
        StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
        StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
        StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
        StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
        StoreEvents.OnVerificationStarted += onVerificationStarted;
        StoreEvents.OnMarketItemsRefreshFinished += onMarketItemsRefreshFinished;
    }

    void OnDisable()
    {
        StoreEvents.OnMarketPurchase -= onMarketPurchase;
        StoreEvents.OnMarketRefund -= onMarketRefund;
        StoreEvents.OnItemPurchased -= onItemPurchased;
        StoreEvents.OnGoodEquipped -= onGoodEquipped;
        StoreEvents.OnGoodUnEquipped -= onGoodUnequipped;
        StoreEvents.OnGoodUpgrade -= onGoodUpgrade;
        StoreEvents.OnBillingSupported -= onBillingSupported;
        StoreEvents.OnBillingNotSupported -= onBillingNotSupported;
        StoreEvents.OnMarketPurchaseStarted -= onMarketPurchaseStarted;
        StoreEvents.OnItemPurchaseStarted -= onItemPurchaseStarted;
        StoreEvents.OnCurrencyBalanceChanged -= onCurrencyBalanceChanged;
        StoreEvents.OnGoodBalanceChanged -= onGoodBalanceChanged;
        StoreEvents.OnMarketPurchaseCancelled -= onMarketPurchaseCancelled;
        StoreEvents.OnMarketPurchaseDeferred -= onMarketPurchaseDeferred;
        StoreEvents.OnRestoreTransactionsStarted -= onRestoreTransactionsStarted;
        StoreEvents.OnRestoreTransactionsFinished -= onRestoreTransactionsFinished;
        StoreEvents.OnSoomlaStoreInitialized -= onSoomlaStoreInitialized;
        StoreEvents.OnUnexpectedStoreError -= onUnexpectedStoreError;
        StoreEvents.OnVerificationStarted -= onVerificationStarted;
        StoreEvents.OnMarketItemsRefreshFinished -= onMarketItemsRefreshFinished;
    }
    #endregion

    #region Public Functions

    public void RestoreTransactions()
    {
        // Asks Soomla to restore earlier purchases; the start and the finish of the restore reach
        // this class only through the two restore handlers, which log.
        SoomlaStore.RestoreTransactions();
    }

    public void PurchaseItem(InAppPurchaseManager.InAppProducts iapProduct)
    {
    }

    /// <summary>
    /// Buys the product's store item; the store's answer comes back through onInAppPurchaseSuccess
    /// or onInAppPurchaseFail.
    /// </summary>
    public void PurchaseProduct(InAppPurchaseManager.InAppProducts iapProduct)
    {
        StoreInventory.BuyItem(GetProduct(iapProduct).productId);
    }

    /// <summary>
    /// The store's price text for the product, once the store has listed its items.
    /// </summary>
    public string GetProductPrice(InAppPurchaseManager.InAppProducts iapProduct)
    {
        return GetProduct(iapProduct).productPrice;
    }

    ProductAndId GetProduct(InAppPurchaseManager.InAppProducts iapProduct)
    {
        // List.Find returns the first entry whose iapProduct matches, or null when none does; with
        // duplicate entries, the first one wins.
        return products.Find(p => p.iapProduct == iapProduct);
    }

    IEnumerator Fake(InAppPurchaseManager.InAppProducts iapProduct)
    {
        yield return new WaitForSecondsRealtime(5f);

        RaisePurchaseSuccess(iapProduct);
    }

    #endregion

    #region Store Event Handlers

    public void onUnexpectedStoreError(int errorCode)
    {
        Debug.Log("StoreEvent : onUnexpectedStoreError");
    }

    // Called whenever a market purchase is successful
    public void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
        Debug.Log("StoreEvent : onMarketPurchase");

        // Matches on productId, the store item id that BuyItem received, so a bought item with no
        // entry in products raises nothing.
        ProductAndId product = products.Find(p => p.productId == pvi.ItemId);
        // A SingleUseVG counts as Consumable; every other purchasable item type is reported as
        // NonConsumable.
        if (product != null && onInAppPurchaseSuccess != null)
            onInAppPurchaseSuccess(product.iapProduct, pvi is SingleUseVG ? InAppProductsTypes.Consumable : InAppProductsTypes.NonConsumable);
    }

    public void onMarketRefund(PurchasableVirtualItem pvi)
    {
        Debug.Log("StoreEvent : onMarketRefund");
    }


    // called when the item is purchased successfully
    public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
    {
        Debug.Log("StoreEvent : onItemPurchased");
    }

    public void onGoodEquipped(EquippableVG good)
    {
        Debug.Log("StoreEvent : onGoodEquipped");
    }

    public void onGoodUnequipped(EquippableVG good)
    {
        Debug.Log("StoreEvent : onGoodUnequipped");
    }

    public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade)
    {
        Debug.Log("StoreEvent : onGoodUpgrade");
    }

    public void onBillingSupported()
    {
        Debug.Log("StoreEvent : onBillingSupported");
    }

    public void onBillingNotSupported()
    {
        Debug.Log("StoreEvent : onBillingNotSupported");
    }

    public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
        Debug.Log("StoreEvent : onMarketPurchaseStarted");
    }

    public void onItemPurchaseStarted(PurchasableVirtualItem pvi)
    {
        Debug.Log("StoreEvent : onItemPurchaseStarted");
    }

    // called when the item is cancelled in Play Store
    public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
        Debug.Log("StoreEvent : onMarketPurchaseCancelled");

        // Cancellation is passed on to both kinds of listeners.
        RaisePurchaseCancel();
        // The fail listeners get the fixed text "Purchase cancelled", not a store error.
        if (onInAppPurchaseFail != null)
            onInAppPurchaseFail("Purchase cancelled");
    }

    public void onMarketPurchaseDeferred(PurchasableVirtualItem pvi, string payload)
    {
        Debug.Log("StoreEvent : onMarketPurchaseDeferred");
    }

    public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
    {
        Debug.Log("StoreEvent : onCurrencyBalanceChanged");
    }

    public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
    {
        Debug.Log("StoreEvent : onGoodBalanceChanged");
    }

    public void onRestoreTransactionsStarted()
    {
        Debug.Log("StoreEvent : onRestoreTransactionsStarted");
    }

    public void onRestoreTransactionsFinished(bool success)
    {
        Debug.Log("StoreEvent : onRestoreTransactionsFinished");
    }

    public void onVerificationStarted(PurchasableVirtualItem pvi)
    {
        Debug.Log("StoreEvent : onVerificationStarted");
    }

    // called after soomla store initializes
    public void onSoomlaStoreInitialized()
    {
        Debug.Log("StoreEvent : onSoomlaStoreInitialized");
    }

    void onMarketItemsRefreshFinished(List<MarketItem> marketItems)
    {
        Debug.Log("StoreEvent : onMarketItemsRefreshFinished " + marketItems.Count);

        // Keyed by the market's product id, which may differ from the store item id kept in
        // products.
        Dictionary<string, string> tmpPrices = new Dictionary<string, string>();

        bool isPricesEmpty = false;

        // The loop stops at the first item that has no price and keeps the ones before it. For
        // items A "$0.99", B "" and C "$1.99", only A is recorded, so the products for B and C
        // keep their earlier text. A product id listed twice by the market would make Add throw.
        for (int i = 0; i < marketItems.Count; i++)
        {

            if (!string.IsNullOrEmpty(marketItems[i].MarketPriceAndCurrency))
            {
                tmpPrices.Add(marketItems[i].ProductId, marketItems[i].MarketPriceAndCurrency);
            }
            else
            {
                // Marks that the list was cut short at an item with an empty price.
                isPricesEmpty = true;

                break;
            }
        }

        // The store's prices replace the listed ones of the products it priced. The market prices
        // its product id, which is not the item id for every pack (TTGameAssetStore).
        foreach (ProductAndId product in products)
        {
            // Resolves the entry's item id to its market product id. Each productId must name a
            // purchasable item whose purchase type is PurchaseWithMarket, or these casts throw.
            string marketId = ((PurchaseWithMarket)((PurchasableVirtualItem)StoreInfo.GetItemByItemId(product.productId)).PurchaseType).MarketItem.ProductId;
            // Products that the market did not price keep their previous text.
            if (tmpPrices.ContainsKey(marketId))
                product.productPrice = tmpPrices[marketId];
        }
    }


    public void onIabServiceStarted()
    {
        Debug.Log("StoreEvent : onIabServiceStarted");
    }

    public void onIabServiceStopped()
    {
        Debug.Log("StoreEvent : onIabServiceStopped");
    }

    #endregion

    public enum InAppProducts
    {
        /// <summary>
        /// Value zero, which is the default iapProduct of a newly added list entry.
        /// </summary>
        None,
        GoldenBall1000,
        GoldenBall2500,
        GoldenBall5000,
        GoldenBall10000,
        GoldenBall25000,
        GoldenBall100000,
        GoldenBall250000,
        GoldenBall999999,
        SkipWarmUP,
        SkipLocalLevel,
        SkipStateLevel,
        SkipInterStateLevel,
        SkipContinetalLevel,
        SkipInternationalLevel,
        LevelSC1,
        LevelSC2,
        LevelSC3,
        LevelSC4,
        LevelSC5,
        LevelSC6,
        StarterPack
    }

    public enum InAppProductsTypes
    {
        Consumable,
        NonConsumable
    }
}
