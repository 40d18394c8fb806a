/*
 * Popup view that sells the starter pack through InAppPurchaseManager and then hands out its
 * rewards in a chain of message popups. ShowView subscribes to the purchase success and fail
 * events, and HideView removes those subscriptions. OnPackClicked sends one purchase request per
 * showing. On a StarterPack success, the handler stores the GB reward and saves. After that, the
 * popup's action runs ShowEnergyReward, and the action of that second popup runs ShowRacketReward
 * and then HideView.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tag.TT.UI
{
    public class StarterPackView : BaseView
    {
        /// <summary>
        /// Bat id that becomes the selected racket and the saved SelectedBatID once
        /// ShowRacketReward runs.
        /// </summary>
        public int batId;
        [Header("UI")]
        public Text buyText;
        public CanvasGroup thisPanel;
        public AnimationCurve enableCurve, deactCurve;
        [Space]
        public InAppPurchaseManager.InAppProducts product;
        /// <summary>
        /// Set by OnPackClicked and reset only in ShowView, so repeated clicks within one showing
        /// send a single purchase request.
        /// </summary>
        private bool hasClicked = false;
        void Start()
        {
            SetVirtualPrices();
        }

        public override void ShowView()
        {
            base.ShowView();
            // These subscriptions pair with the removals in HideView, so the handlers only react
            // while the view is shown.
            InAppPurchaseManager.onInAppPurchaseSuccess += OnInAppPurchaseSuccess;
            InAppPurchaseManager.onInAppPurchaseFail += OnInAppPurchaseFail;
            hasClicked = false;
        }
        public override void HideView()
        {
            base.HideView();
            InAppPurchaseManager.onInAppPurchaseSuccess -= OnInAppPurchaseSuccess;
            InAppPurchaseManager.onInAppPurchaseFail -= OnInAppPurchaseFail;
        }
        public void SetVirtualPrices()
        {
            buyText.text = "Buy " + Singleton<InAppPurchaseManager>.Instance.GetProductPrice(product);
        }
        void ShowEnergyReward() {
            // Waits 0.3 seconds before granting infinite energy and opening the next popup in the
            // chain.
            StartCoroutine(WaitForSeconds(0.3f, () =>
             {
                 GuiManager.instance.energyShop.SetInfiniteEnergyFor24Hrs();
                 GuiManager.instance.popUpMessagePanel.SetInstructionsWithAction("Success ! Now you Have infinite energy for 24 hrs.", null, null, false, false, () =>
                {
                    ShowRacketReward();
                    HideView();
                });
                 GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
             }));
        }
        void ShowRacketReward(){
            // Stores the selection in both GameManager and the saved data before refreshing the
            // shop UI below.
            GameManager.instance.selectedRacket = batId;
            DataManager.instance.tableTennisData.SelectedBatID = batId;
            DataManager.instance.WriteData();

            // The player instance may not exist, so the racket is only activated when it does.
            if(TableTennisPlayer.instance != null){
                TableTennisPlayer.instance.ActiveRacket();
            }
            GuiManager.instance.topBarView.OnShop();
            GuiManager.instance.selectionPanel.OnBatSelections();
            GuiManager.instance.batSelectionListPanel.ShowSlectedBat();
            GuiManager.instance.batSelectionListPanel.UnlockItem();
            GuiManager.instance.batSelectionListPanel.HideView();
            GuiManager.instance.batSelectionListPanel.ShowView();
            GuiManager.instance.batSelectionListPanel.upgradeView.OnUpgradeClose();
        }
        IEnumerator AnimatePanel(float time, bool isActive)
        {
            SoundManager.instance.PlayPopupSound(isActive);
            // Progress i climbs from 0 by rate times the frame time, so it reaches 1 after about
            // time seconds. For example, time 0.5 gives rate 2. On the last frame i can exceed 1,
            // and the curve is evaluated there.
            float rate = 1.0f / time;
            float i = 0.0f;

            float initAlpha = 0.0f, targetAlpha = 1.0f;
            Vector3 initScale = new Vector3(0.01f, 0.01f, 1f), targetScale = Vector3.one;
            Vector3 initRotation = new Vector3(0f, 0f, 40f), targetRotation = Vector3.zero;
            AnimationCurve thisCurve = enableCurve;
            if (!isActive)
            {
                initScale = Vector3.one;
                targetScale = new Vector3(0.01f, 0.01f, 1);
                initRotation = Vector3.zero;
                targetRotation = new Vector3(0f, 0f, 90);
                initAlpha = 1f;
                targetAlpha = 0f;
                thisCurve = deactCurve;
            }

            while (i < 1.0f)
            {
                i += rate * Time.deltaTime;
                thisPanel.alpha = Mathf.Lerp(initAlpha, targetAlpha, thisCurve.Evaluate(i));
                yield return 0;
            }
            // Only the closing animation deactivates the object, once the fade has finished.
            if (!isActive)
            {
                gameObject.SetActive(false);
            }
        }
        IEnumerator WaitForSeconds(float time, Action action )
        {
            yield return new WaitForSeconds(time);
            action?.Invoke();
        }
        void OnInAppPurchaseSuccess(InAppPurchaseManager.InAppProducts purchase, InAppPurchaseManager.InAppProductsTypes inAppProductType)
        {
            // The loader is hidden for every product, before the product is checked.
            GuiManager.instance.loaderPopup.HideLoader(false);
            int rewardGB = 0;
            switch (purchase)
            {
                case InAppPurchaseManager.InAppProducts.StarterPack:
                    rewardGB = 250000;
                    break;
                default:
                    // Other products end the handler here, so they get no popup, reward or save.
                    return;
            }
            GuiManager.instance.popUpMessagePanel.SetInstructionsWithAction("Purchase Successful.", null, rewardGB.ToString(), true, false, () =>
            {
                ShowEnergyReward();
            });
            GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
            // The reward and the purchase flag are written after the popup is shown and saved
            // together by the WriteData call.
            DataManager.instance.tableTennisData.SetGB(rewardGB);
            DataManager.instance.tableTennisData.HasPurchasedStarterPack = true;
            GameManager.RaiseOnGBUpdate();
            DataManager.instance.WriteData();
            // Hides the main view's starter pack button after the purchase.
            GuiManager.instance.mainView.starterPackButton.gameObject.SetActive(false);
        }
        void OnInAppPurchaseFail(string error)
        {
            Debug.Log(error);
        }
        /// <summary>
        /// The product is only requested when hasClicked is false, and hasClicked is set after the
        /// request is sent.
        /// </summary>
        public void OnPackClicked()
        {
            if (hasClicked)
            {
                return;
            }
            Singleton<InAppPurchaseManager>.Instance.PurchaseProduct(product);
            hasClicked = true;
        }
        public void OnCloseClicked()
        {
            HideView();
        }
    }
}
