/*
 * A popup view with four panels (general message, watch-ad offer, skip-match offer and skip
 * confirmation), of which each Show method activates one and hides the other three. Each Show call
 * stores the confirm and close callbacks, replacing those of the previous showing. The confirm
 * button hides the view and runs the confirm callback. On the skip-match panel it instead starts a
 * store purchase and runs confirm or close from the purchase result. Cancel, or the Android back
 * key, hides the view and runs the close callback.
 */
using System;
using Tag.TT.UI;
using UnityEngine;
using UnityEngine.UI;


public class ButtonMessageView : BaseView
{
    [Header("General")]
    public GameObject generalPanel;
    public Text contentText, buttonText;

    [Header("Watch ad")]
    public GameObject watchAdPanel;
    public Text watchAdRewardValueText;

    [Header("Skip Match")]
    public GameObject skipMatchPanel;

    [Header("Skip Confirmation")]
    public GameObject skipConfirmationPanel;

    /// <summary>
    /// Overwritten by every Show call, and either may be null, so a Show without a close callback
    /// drops the previous one.
    /// </summary>
    public Action confirmAction, closeAction;

    private void Update()
    {
       //for android back button
        if (Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
        {           
            // The back key is ignored while the popup message or the in-app view is open.
            if (!GuiManager.instance.popUpMessagePanel.gameObject.activeSelf && !GuiManager.instance.inAppView.gameObject.activeSelf)
            {
                OnCancel();
            }           
        }
    }

    /// <summary>
    /// Leaves the general panel's texts as they were and only swaps the callbacks.
    /// </summary>
    public void ShowView(Action confirmAction, Action closeAction = null)
    {
        base.ShowView();
        this.confirmAction = confirmAction;
        this.closeAction = closeAction;
        generalPanel.SetActive(true);
        watchAdPanel.SetActive(false);
        skipMatchPanel.SetActive(false);
        skipConfirmationPanel.SetActive(false);
    }

    public void ShowView(string contentText, string buttonText, Action confirmAction = null, Action closeAction = null)
    {
        base.ShowView();
        this.contentText.text = contentText;
        this.buttonText.text = buttonText;
        this.confirmAction = confirmAction;
        this.closeAction = closeAction;
        generalPanel.SetActive(true);
        watchAdPanel.SetActive(false);
        skipMatchPanel.SetActive(false);
        skipConfirmationPanel.SetActive(false);
    }

    public void ShowWatchAd(string contentText, string buttonText, Action confirmAction = null, Action closeAction = null)
    {
        base.ShowView();
        // The watch-ad panel puts contentText into its reward-value field, not into the general
        // content text.
        watchAdRewardValueText.text = contentText;
        // One Text serves as the button label for every panel.
        this.buttonText.text = buttonText;
        this.confirmAction = confirmAction;
        this.closeAction = closeAction;
        watchAdPanel.SetActive(true);
        generalPanel.SetActive(false);
        skipMatchPanel.SetActive(false);
        skipConfirmationPanel.SetActive(false);
    }

    public void ShowSkipMatch(string buttonText, Action confirmAction = null, Action closeAction = null)
    {
        base.ShowView();
        this.buttonText.text = buttonText;
        this.confirmAction = confirmAction;
        this.closeAction = closeAction;
        skipMatchPanel.SetActive(true);
        generalPanel.SetActive(false);
        watchAdPanel.SetActive(false);
        skipConfirmationPanel.SetActive(false);
    }

    public void ShowConfirmationMatch(string buttonText, Action confirmAction = null, Action closeAction = null)
    {
        base.ShowView();
        this.buttonText.text = buttonText;
        this.confirmAction = confirmAction;
        this.closeAction = closeAction;
        skipConfirmationPanel.SetActive(true);
        generalPanel.SetActive(false);
        watchAdPanel.SetActive(false);
        skipMatchPanel.SetActive(false);
    }

    public void OnConfirmClicked()
    {
        // activeSelf reads the panel's own flag, not its parents', so it still shows which panel
        // was open after HideView.
        HideView();
        // The skip panel's button shows the skip's price: the skip is bought before its action runs.
        if (skipMatchPanel.activeSelf)
        {
            BuySkip();
            return;
        }
        if (confirmAction != null)
            confirmAction();
    }

    /// <summary>
    /// Buys the skip the end popup priced (GuiManager.lastProduct): the store's answer runs the
    /// confirm action when paid, the close action when not.
    /// </summary>
    void BuySkip()
    {
        // The handlers are attached before PurchaseProduct, so a result raised during that call is
        // still caught. The events are static, so the handlers stay attached until
        // StopWaitingForSkip.
        InAppPurchaseManager.onInAppPurchaseSuccess += OnSkipPaid;
        InAppPurchaseManager.onInAppPurchaseFail += OnSkipUnpaid;
        Singleton<InAppPurchaseManager>.Instance.PurchaseProduct(GuiManager.instance.lastProduct);
    }

    void OnSkipPaid(InAppPurchaseManager.InAppProducts product, InAppPurchaseManager.InAppProductsTypes productType)
    {
        // Detaches first, so a later purchase does not rerun this view's callbacks. The product
        // arguments are not used.
        StopWaitingForSkip();
        if (confirmAction != null)
            confirmAction();
    }

    void OnSkipUnpaid(string error)
    {
        StopWaitingForSkip();
        if (closeAction != null)
            closeAction();
    }

    void StopWaitingForSkip()
    {
        InAppPurchaseManager.onInAppPurchaseSuccess -= OnSkipPaid;
        InAppPurchaseManager.onInAppPurchaseFail -= OnSkipUnpaid;
    }

    public void OnCancel()
    {
        // Also reached from Update when the Android back key is pressed.
        HideView();
        if (closeAction != null)
            closeAction();
    }
}
