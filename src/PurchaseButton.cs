using UnityEngine;
using UnityEngine.UI;

namespace com.tabletennis.UI
{
    /// <summary>
    /// A row of the golden-ball store: the price label of its pack and the button that buys it.
    /// The store's answer reaches InAppView's handlers.
    /// </summary>
    public class PurchaseButton : MonoBehaviour
    {
        public Text labelGB;
        public InAppPurchaseManager.InAppProducts product;

        /// <summary>The row's button.</summary>
        public void OnClick()
        {
            Singleton<InAppPurchaseManager>.Instance.PurchaseProduct(product);
        }
    }
}
