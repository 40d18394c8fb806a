using UnityEngine;
using UnityEngine.UI;

/// <summary>The main menu; a popup opened over it dims it with the overlay image.</summary>
public class MainView : MonoBehaviour
{
    public GameObject overLayImage;
    /// <summary>Opens the starter pack's offer, shown while the pack is not bought.</summary>
    public Button starterPackButton;

    void Start()
    {
        starterPackButton.gameObject.SetActive(!DataManager.instance.tableTennisData.HasPurchasedStarterPack);
    }

    public void DisableOverLayImage()
    {
        overLayImage.SetActive(false);
    }
}
