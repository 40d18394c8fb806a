/*
 * A shop entry that shows a soft-currency amount and its store price, starts a purchase on click,
 * and credits that amount when the store reports success. It listens to the static purchase
 * success and fail events only while enabled. Every enabled item receives the same events, so a
 * per-item flag set in OnClick lets only the item that started the purchase react.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelIAPItemView : MonoBehaviour
{
    public InAppPurchaseManager.InAppProducts product;
    public int scToGive;

    public Text textSC;
    public Text textRealPrice;

    /// <summary>
    /// Set by OnClick and cleared by the first result event that arrives; any result that comes
    /// while it is false is ignored.
    /// </summary>
    private bool isPurchasing;

    private void OnEnable ()
    {
        textSC.text = scToGive.ToString();
        // The price is read again each time the item is enabled.
        textRealPrice.text = InAppPurchaseManager.Instance.GetProductPrice(product);
        InAppPurchaseManager.onInAppPurchaseSuccess += InAppPurchaseManager_onInAppPurchaseSuccess;
        InAppPurchaseManager.onInAppPurchaseFail += InAppPurchaseManager_onInAppPurchaseFail;
    }

    private void OnDisable ()
    {
        InAppPurchaseManager.onInAppPurchaseSuccess -= InAppPurchaseManager_onInAppPurchaseSuccess;
        InAppPurchaseManager.onInAppPurchaseFail -= InAppPurchaseManager_onInAppPurchaseFail;
    }

    private void InAppPurchaseManager_onInAppPurchaseSuccess (InAppPurchaseManager.InAppProducts purchase,
        InAppPurchaseManager.InAppProductsTypes inAppProductType)
    {
        if (isPurchasing) {
            isPurchasing = false;
        }
        else {
            return;
        }
        DataManager.instance.levelPlayerData.SC += scToGive;
        GuiManager.instance.loaderPopup.HideLoader (false);
        GuiManager.instance.popUpView.ShowView ("Purchase Successfull.", null);
    }

    private void InAppPurchaseManager_onInAppPurchaseFail (string error)
    {
        if (isPurchasing) {
            isPurchasing = false;
        }
        else {
            return;
        }
        GuiManager.instance.loaderPopup.HideLoader (false);
        GuiManager.instance.popUpView.ShowView ("Purchase Fail ! \n Please Try Again.", null);

    }

    public void OnClick ()
    {
        isPurchasing = true;
        InAppPurchaseManager.Instance.PurchaseProduct (product);
    }
}
