// Stands in for Soomla Store's catalogue items (Soomla.Store.VirtualItem, PurchasableVirtualItem,
// VirtualGood, SingleUseVG, EquippableVG, UpgradeVG, VirtualCurrency, VirtualCurrencyPack,
// VirtualCategory). Giving changes the in-memory balances of StoreInventory and raises the
// balance events.
namespace Soomla.Store
{
    public abstract class VirtualItem
    {
        public string ItemId { get; private set; }

        protected VirtualItem(string name, string description, string itemId)
        {
            ItemId = itemId;
        }

        public abstract int Give(int amount);
    }

    public abstract class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType { get; private set; }

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId)
        {
            PurchaseType = purchaseType;
            if (purchaseType != null) purchaseType.AssociatedItem = this;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }

        public override int Give(int amount)
        {
            int before = StoreInventory.Balance(ItemId);
            int balance = StoreInventory.Change(ItemId, amount);
            StoreEvents.RaiseGoodBalanceChanged(this, balance, balance - before);
            return balance;
        }
    }

    /// <summary>A good that can be bought any number of times; each purchase adds one.</summary>
    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class EquippableVG : VirtualGood
    {
        public EquippableVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    /// <summary>An upgrade level of a good.</summary>
    public class UpgradeVG : VirtualGood
    {
        public UpgradeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId)
            : base(name, description, itemId) { }

        public override int Give(int amount)
        {
            int before = StoreInventory.Balance(ItemId);
            int balance = StoreInventory.Change(ItemId, amount);
            StoreEvents.RaiseCurrencyBalanceChanged(this, balance, balance - before);
            return balance;
        }
    }

    /// <summary>A pack of CurrencyAmount units of the currency CurrencyItemId; it has no balance of its own.</summary>
    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount { get; private set; }
        public string CurrencyItemId { get; private set; }

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount,
            string currencyItemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount;
            CurrencyItemId = currencyItemId;
        }

        public override int Give(int amount) { SoomlaStore.GetItem(CurrencyItemId).Give(amount * CurrencyAmount); return 0; }
    }

    public class VirtualCategory { }
}
