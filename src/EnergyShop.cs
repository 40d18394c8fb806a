/*
 * Runs an energy shop panel that trades the player's point balance for energy upgrades and
 * animates itself in and out. Each purchase handler checks the balance against a fixed price. If
 * it is enough, the handler deducts and saves it, changes the stored career energy settings and
 * saves those, shows a pop-up, logs the purchase to analytics and starts the close animation. If
 * the balance is short, the handler closes the shop and opens the in-app view with a pop-up
 * instead. Enabling the object plays the opening animation, and OnClose plays the closing one,
 * which deactivates the object at its end so the next enable opens it again.
 */
using UnityEngine;
using System.Collections;

public class EnergyShop : MonoBehaviour
{
    public CanvasGroup thisPanel;
    public Transform content;
    public AnimationCurve enableCurve;
    public AnimationCurve deactCurve;

    void OnEnable()
    {
        // Opening runs over 0.35 s; the closing animation started by OnClose runs over 0.5 s.
        StartCoroutine(AnimatePanel(0.35f, true));
    }

    void Update()
    {
        // Escape is ignored while the pop-up message is showing, so one key press cannot close the
        // shop hidden underneath it.
        if (Input.GetKeyDown(KeyCode.Escape) && !GuiManager.instance.popUpMessagePanel.gameObject.activeSelf)
        {
            OnClose();
        }
    }

    public void OnGetFreeEnergy()
    {
        // Free energy is handled entirely by GuiManager, and the shop is not closed here.
        GuiManager.instance.OnGetFreeEnergy();
    }

    public void OnFullEnergySlot()
    {
        // The price is 5000 points, and the check is inclusive: a balance of 5000 buys the item
        // and leaves 0, while 4999 takes the else branch.
        if (DataManager.instance.tableTennisData.TotalPoints >= 5000)
        {
            DataManager.instance.tableTennisData.TotalPoints -= 5000;
            // Points and career energy live in two stores, so each is written right after it
            // changes: WriteData for the balance, WriteCareerData for the energy.
            DataManager.instance.WriteData();
            // Sets energy straight to 100, which EnergyView treats as full and uses to hide its
            // countdown label.
            DataManager.instance.careerData.UserEnergy.TotalEnergy = 100;
            DataManager.instance.WriteCareerData();
            GuiManager.instance.popUpMessagePanel.SetInstructions("Success ! Now you have full stamina",
                                                                "100");
            GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
            GuiManager.instance.energyShop.OnClose();
            GameAnalyticsManager.Instance.TrackEnergyProductPurchase(GameAnalyticsManager.EnergyProductsTrack.TAGDrink);
            OnClose();
            // Adds one to the drink achievement counter after the purchase has been saved and the
            // close has started.
            DataManager.instance.achievementData.UpdateAchievementValues(AchievementType.TAG_DRINK, 1);
        }
        else
        {
            // The close animation starts first, so the in-app view and the pop-up appear while the
            // shop fades out.
            OnClose();
            GuiManager.instance.inAppView.gameObject.SetActive(true);
            GuiManager.instance.popUpMessagePanel.SetInstructions("Oops ! You don't have enough Golden Balls to purchase this item.");
            GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
        }
    }

    public void OnFastEnergyUpdate()
    {
        // The price is 15000 points, the same as the 2x multiplier.
        if (DataManager.instance.tableTennisData.TotalPoints >= 15000)
        {
            DataManager.instance.tableTennisData.TotalPoints -= 15000;
            DataManager.instance.WriteData();
            // SingleEnergyMinutes is the regeneration interval that EnergyView.SetGeneralValues
            // converts to seconds: 30 gives one energy step every 1800 s.
            DataManager.instance.careerData.UserEnergy.SingleEnergyMinutes = 30;
            DataManager.instance.WriteCareerData();
            GuiManager.instance.popUpMessagePanel.SetInstructions("Success ! Now your energy bar slot will update at every 30 minutes.");
            GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
            GuiManager.instance.energyShop.OnClose();
            GameAnalyticsManager.Instance.TrackEnergyProductPurchase(GameAnalyticsManager.EnergyProductsTrack.FastEnergyUpdate);
            OnClose();
        }
        else
        {
            OnClose();
            GuiManager.instance.inAppView.gameObject.SetActive(true);
            GuiManager.instance.popUpMessagePanel.SetInstructions("Oops ! You don't have enough Golden Balls to purchase this item.");
            GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
        }
    }

    public void OnBoostEnergyUpdate()
    {
        // The price is 35000 points, the same as the 4x multiplier.
        if (DataManager.instance.tableTennisData.TotalPoints >= 35000)
        {
            DataManager.instance.tableTennisData.TotalPoints -= 35000;
            DataManager.instance.WriteData();
            // An interval of 10 minutes gives one regeneration step every 600 s.
            DataManager.instance.careerData.UserEnergy.SingleEnergyMinutes = 10;
            DataManager.instance.WriteCareerData();
            GuiManager.instance.popUpMessagePanel.SetInstructions("Success ! Now your energy bar slot will update at every 10 minutes.");
            GameAnalyticsManager.Instance.TrackEnergyProductPurchase(GameAnalyticsManager.EnergyProductsTrack.BoostEnergyUpdate);
            GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
            GuiManager.instance.energyShop.OnClose();
            OnClose();
        }
        else
        {
            OnClose();
            GuiManager.instance.inAppView.gameObject.SetActive(true);
            GuiManager.instance.popUpMessagePanel.SetInstructions("Oops ! You don't have enough Golden Balls to purchase this item.");
            GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
        }
    }

    public void On2xEnergy()
    {
        if (DataManager.instance.tableTennisData.TotalPoints >= 15000)
        {
            DataManager.instance.tableTennisData.TotalPoints -= 15000;
            DataManager.instance.WriteData();
            // EnergyView.SetGeneralValues adds 10 times this multiplier per step, so 2 gives +20
            // energy, which shows as +2 on the energy label.
            DataManager.instance.careerData.UserEnergy.EnergyMultiplier = 2;
            DataManager.instance.WriteCareerData();
            GuiManager.instance.popUpMessagePanel.SetInstructions("Success ! Now your energy will increase at 2x speed in every update interval.");
            GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
            GameAnalyticsManager.Instance.TrackEnergyProductPurchase(GameAnalyticsManager.EnergyProductsTrack.TwoXEnergy);
            GuiManager.instance.energyShop.OnClose();
            OnClose();
        }
        else
        {
            OnClose();
            GuiManager.instance.inAppView.gameObject.SetActive(true);
            GuiManager.instance.popUpMessagePanel.SetInstructions("Oops ! You don't have enough Golden Balls to purchase this item.");
            GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
        }
    }

    public void On4xEnergy()
    {
        if (DataManager.instance.tableTennisData.TotalPoints >= 35000)
        {
            DataManager.instance.tableTennisData.TotalPoints -= 35000;
            DataManager.instance.WriteData();
            // A multiplier of 4 makes each regeneration step add 40 energy, shown as +4 on the
            // label.
            DataManager.instance.careerData.UserEnergy.EnergyMultiplier = 4;
            DataManager.instance.WriteCareerData();
            GuiManager.instance.popUpMessagePanel.SetInstructions("Success ! Now your energy will increase at 4x speed in every update interval.");
            GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
            GameAnalyticsManager.Instance.TrackEnergyProductPurchase(GameAnalyticsManager.EnergyProductsTrack.FourXEnergy);
            GuiManager.instance.energyShop.OnClose();
            OnClose();
        }
        else
        {
            OnClose();
            GuiManager.instance.inAppView.gameObject.SetActive(true);
            GuiManager.instance.popUpMessagePanel.SetInstructions("Oops ! You don't have enough Golden Balls to purchase this item.");
            GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
        }
    }

    public void OnInfiniteEnergy()
    {
        // The price is 100000 points; on success the 24-hour package is activated by
        // SetInfiniteEnergyFor24Hrs.
        if (DataManager.instance.tableTennisData.TotalPoints >= 100000)
        {
            DataManager.instance.tableTennisData.TotalPoints -= 100000;
            DataManager.instance.WriteData();
            // This call saves the career data itself, so there is no separate WriteCareerData call
            // in this branch.
            SetInfiniteEnergyFor24Hrs();
            GuiManager.instance.popUpMessagePanel.SetInstructions("Success ! Now you Have infinite energy for 24 hrs.");
            GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
            GameAnalyticsManager.Instance.TrackEnergyProductPurchase(GameAnalyticsManager.EnergyProductsTrack.InfiniteEnergy);
            GuiManager.instance.energyShop.OnClose();
            OnClose();
        }
        else
        {
            OnClose();
            GuiManager.instance.inAppView.gameObject.SetActive(true);
            GuiManager.instance.popUpMessagePanel.SetInstructions("Oops ! You don't have enough Golden Balls to purchase this item.");
            GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
        }
    }

    public void SetInfiniteEnergyFor24Hrs()
    {
        // The package flag makes EnergyView.CountDown call SetPackageValues instead of
        // SetGeneralValues, so regular regeneration stops while the package runs.
        DataManager.instance.careerData.UserEnergy.IsPackageActive = true;
        DataManager.instance.careerData.UserEnergy.PackageActiveTimeInHrs = 24;
        DataManager.instance.careerData.UserEnergy.TotalEnergy = 100;
        DataManager.instance.careerData.UserEnergy.SingleEnergyMinutes = 0;
        // Stored in UTC. EnergyView.SetPackageValues counts 86400 s from this moment, and once
        // that has passed it clears the flag and sets SingleEnergyMinutes to 60.
        DataManager.instance.careerData.UserEnergy.PackageLastActiveTime = System.DateTime.UtcNow;
        DataManager.instance.WriteCareerData();
    }

    public void OnClose()
    {
        // A coroutine cannot be started on an inactive GameObject, so closing a shop that is
        // already hidden does nothing.
        if (!gameObject.activeSelf) return;
        StartCoroutine(AnimatePanel(0.5f, false));
    }

    IEnumerator AnimatePanel(float time, bool isActive)
    {
        // rate is progress per second. For example, with time 0.5 the rate is 2, so at 60 fps each
        // frame adds about 0.033 and the loop runs about 30 frames.
        float rate = 1 / time;
        float i = 0;

        Vector3 initScale = new Vector3(3, 3, 1);
        Vector3 targetScale = Vector3.one;

        Vector3 initRotation = new Vector3(0, 0, 90);
        Vector3 targetRotation = Vector3.zero;

        float initAlpha = 0;
        float targetAlpha = 1;

        // Opening evaluates deactCurve; the closing branch below switches to enableCurve.
        AnimationCurve thisCurve = deactCurve;
        SoundManager.instance.PlayPopupSound(isActive);
        // Closing reverses the motion: scale shrinks from 1 to 0.01, the panel turns from 0 to 120
        // degrees, and alpha drops from 1 to 0.
        if (!isActive)
        {
            initScale = Vector3.one;
            targetScale = new Vector3(0.01f, 0.01f, 1);

            initRotation = Vector3.zero;
            targetRotation = new Vector3(0, 0, 120);

            initAlpha = 1;
            targetAlpha = 0;
            thisCurve = enableCurve;
        }
        while (i < 1)
        {
            i += rate * Time.deltaTime;
            content.localScale = Vector3.Lerp(initScale, targetScale, thisCurve.Evaluate(i));
            content.localEulerAngles = Vector3.Lerp(initRotation, targetRotation, thisCurve.Evaluate(i));
            // Vector3.Lerp and Mathf.Lerp clamp t to 0..1, so curve values outside that range and
            // the last frame's overshoot past 1 settle on the end values.
            thisPanel.alpha = Mathf.Lerp(initAlpha, targetAlpha, thisCurve.Evaluate(i));

            yield return 0;
        }

        if (!isActive)
        {
            // The panel is deactivated only after the closing animation has finished, so OnEnable
            // runs, and the opening animation plays, the next time the shop is shown.
            gameObject.SetActive(false);
        }
    }
}
