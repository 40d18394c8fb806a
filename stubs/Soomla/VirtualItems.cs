// Stands in for Soomla Store's catalogue items (Soomla.Store.VirtualItem, PurchasableVirtualItem,
// VirtualGood, SingleUseVG, EquippableVG, UpgradeVG; VirtualCurrency, VirtualCurrencyPack and
// VirtualCategory by name only). Giving a good changes the in-memory balances of StoreInventory and
// raises the balance event.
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

    /// <summary>The catalogue names these kinds; it makes none of them.</summary>
    public class VirtualCurrency { }

    public class VirtualCurrencyPack { }

    public class VirtualCategory { }
}
