using UnityEngine;

/// <summary>The main menu; a popup opened over it dims it with the overlay image.</summary>
public class MainView : MonoBehaviour
{
    public GameObject overLayImage;

    public void DisableOverLayImage()
    {
        overLayImage.SetActive(false);
    }
}
