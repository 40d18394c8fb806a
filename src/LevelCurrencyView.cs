/*
 * Shows the player's PC and SC balances and keeps them current through the currency-change event
 * while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelCurrencyView : MonoBehaviour
{
    public Text textPC;
    public Text textSC;
    public RectTransform rectTransformPC;

    /// <summary>
    /// Static handle to the PC counter's rect so other code can reach it; it is set each time this
    /// view is enabled.
    /// </summary>
    public static RectTransform rectPC;

    private void OnEnable()
    {
        rectPC = rectTransformPC;
        SetCurrency();
        // Subscribed on enable and removed on disable, so a hidden view receives no updates.
        LevelPlayerData.onLevelCurrencyChange += SetCurrency;
    }

    private void OnDisable()
    {
        LevelPlayerData.onLevelCurrencyChange -= SetCurrency;
    }

    private void SetCurrency()
    {
        textPC.text = DataManager.instance.levelPlayerData.PC + "";
        textSC.text = DataManager.instance.levelPlayerData.SC + "";
    }

    public void OnSCClick()
    {
        // Opens the IAP shop only if the shop is not already showing.
        if (!GuiManager.instance.levelShopView.gameObject.activeSelf)
        {
            GuiManager.instance.levelShopView.ShowView(LevelShopViewType.IAP);
        }
    }
}
