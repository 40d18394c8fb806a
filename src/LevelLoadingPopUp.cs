using UnityEngine;
using UnityEngine.UI;

public class LevelLoadingPopUp : MonoBehaviour
{
    public Text textMessage;
    public GameObject closeButton;    

    public void SetText(string message,bool canShowCloseButton = false)
    {
        textMessage.text = message;
        closeButton.SetActive(canShowCloseButton);
    }

    public void HideLoader(bool isAnimated)
    {
        gameObject.SetActive(false);
    }
}
