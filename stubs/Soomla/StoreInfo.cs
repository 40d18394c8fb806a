// Stands in for Soomla Store's catalogue lookups (Soomla.Store.StoreInfo): the items of the
// catalogue that SoomlaStore.Initialize took.
namespace Soomla.Store
{
    public static class StoreInfo
    {
        /// <summary>The catalogue's item with that item id; unknown: VirtualItemNotFoundException.</summary>
        public static VirtualItem GetItemByItemId(string itemId)
        {
            return SoomlaStore.GetItem(itemId);
        }
    }
}
