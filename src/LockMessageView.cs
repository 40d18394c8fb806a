using UnityEngine;
using UnityEngine.UI;

/// <summary>The popup that tells what a locked item costs to unlock.</summary>
public class LockMessageView : MonoBehaviour
{
    public Text labelPrice;

    public void ShowMessage(int price, bool isActive)
    {
        labelPrice.text = string.Empty + price;
        gameObject.SetActive(isActive);
    }

    /// <summary>The close button.</summary>
    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
