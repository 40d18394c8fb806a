/*
 * Shows the in-app store panel. On start it hides the rate button for players already marked as
 * rated and fills each purchase button with its store price. While enabled, it listens for
 * purchase results, adds golden-ball packs to the player's points and saves them. It animates
 * itself in when enabled and out through OnClose, deactivating when the closing animation ends.
 */
using UnityEngine;
using System.Collections;
using com.tabletennis.UI;

public class InAppView : MonoBehaviour
{

    public CanvasGroup thisPanel;
    public CanvasGroup itemPanel;
    public Transform content;
    public AnimationCurve enableCurve, deactCurve;
    public PurchaseButton[] buttonItems;

    public GameObject rateUS;

    private void Start()
    {
        // The rate prompt is hidden only when the IsRated preference is stored as 1.
        if (PlayerPrefs.HasKey("IsRated") && PlayerPrefs.GetInt("IsRated") == 1)
        {
            rateUS.SetActive(false);
        }

        SetVirtualPrices();
    }

    private void OnEnable()
    {
        StartCoroutine(AnimatePanel(0.35f, true));
        // These subscriptions pair with the removals in OnDisable, so purchase results are handled
        // only while the panel is active.
        InAppPurchaseManager.onInAppPurchaseSuccess += OnInAppPurchaseSuccess;
        InAppPurchaseManager.onInAppPurchaseFail += OnInAppPurchaseFail;
    }

    private void OnDisable()
    {
        InAppPurchaseManager.onInAppPurchaseSuccess -= OnInAppPurchaseSuccess;
        InAppPurchaseManager.onInAppPurchaseFail -= OnInAppPurchaseFail;
    }


    public void OnClose()
    {
        // Unity cannot start a coroutine on an inactive object, so closing a panel that is already
        // hidden does nothing.
        if (!gameObject.activeSelf)
            return;

        StartCoroutine(AnimatePanel(0.5f, false));
    }

    public void DisableAllPrices()
    {
    }

    public void SetVirtualPrices()
    {
        int i;

        for (i = 0; i < buttonItems.Length; i++)
        {
            // Each button's price container is shown, and its label is set from the store price of
            // that button's product.
            buttonItems[i].labelGB.transform.parent.gameObject.SetActive(true);
            buttonItems[i].labelGB.text = Singleton<InAppPurchaseManager>.Instance.GetProductPrice(buttonItems[i].product);
        }
    }

    void OnInAppPurchaseSuccess(InAppPurchaseManager.InAppProducts purchase, InAppPurchaseManager.InAppProductsTypes inAppProductType)
    {
        int value = 0;
        // Maps each golden-ball product to the points it grants; any other product returns early
        // without adding points or showing a message.
        switch (purchase)
        {
            case InAppPurchaseManager.InAppProducts.GoldenBall1000:
                value = 1000;
                break;
            case InAppPurchaseManager.InAppProducts.GoldenBall2500:
                value = 2500;
                break;
            case InAppPurchaseManager.InAppProducts.GoldenBall5000:
                value = 5000;
                break;
            case InAppPurchaseManager.InAppProducts.GoldenBall10000:
                value = 10000;
                break;
            case InAppPurchaseManager.InAppProducts.GoldenBall25000:
                value = 25000;
                break;
            case InAppPurchaseManager.InAppProducts.GoldenBall100000:
                value = 100000;
                break;
            case InAppPurchaseManager.InAppProducts.GoldenBall250000:
                value = 250000;
                break;
            case InAppPurchaseManager.InAppProducts.GoldenBall999999:
                value = 999999;
                break;
            default:
                return;
        }

        // Points are added and saved before the success popup shows the amount.
        DataManager.instance.tableTennisData.TotalPoints += value;
        DataManager.instance.WriteData();

        GuiManager.instance.popUpMessagePanel.SetInstructions("Purchase Successfull.", null, value.ToString(), true, false);
        GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
    }


    void OnInAppPurchaseFail(string error)
    {
        Debug.Log(error);
    }

    IEnumerator AnimatePanel(float time, bool isActive)
    {
        float rate = 1.0f / time;
        float i = 0.0f;

        Vector3 initScale, targetScale;
        Vector3 initRotation, targetRotation;
        float initAlpha, targetAlpha;
        AnimationCurve thisCurve = enableCurve;

        // Opening shrinks the content from three times its size and a 90° turn down to normal
        // while fading in; closing shrinks it to 1% with a 120° turn while fading out.
        initScale = new Vector3(3f, 3f, 1f);
        targetScale = Vector3.one;

        initRotation = new Vector3(0f, 0f, 90f);
        targetRotation = Vector3.zero;

        initAlpha = 0f;
        targetAlpha = 1f;
        SoundManager.instance.PlayPopupSound(isActive);
        if (!isActive)
        {
            initScale = Vector3.one;
            targetScale = new Vector3(0.01f, 0.01f, 1f);
            initRotation = Vector3.zero;
            targetRotation = new Vector3(0f, 0f, 120f);
            initAlpha = 1f;
            targetAlpha = 0f;
            thisCurve = deactCurve;
        }

        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            content.localScale = Vector3.Lerp(initScale, targetScale, thisCurve.Evaluate(i));
            content.localEulerAngles = Vector3.Lerp(initRotation, targetRotation, thisCurve.Evaluate(i));
            thisPanel.alpha = Mathf.Lerp(initAlpha, targetAlpha, thisCurve.Evaluate(i));
            // itemPanel copies the alpha of thisPanel each frame, so both fade together.
            itemPanel.alpha = thisPanel.alpha;
            yield return 0;
        }

        // Only closing deactivates the object at the end.
        if (!isActive)
        {
            this.gameObject.SetActive(false);
        }
    }
}
