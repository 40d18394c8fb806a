using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A loading popup whose close button runs an optional cancel action.
/// </summary>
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

    Action cancelAction;

    /// <summary>Shows the message; one shown while the loader is up keeps its cancel.</summary>
    public void ShowLoader(bool isAnimated, string message)
    {
        // A hidden loader forgets any earlier cancel, so a plain show never brings back an old
        // close button.
        if (!gameObject.activeSelf)
            cancelAction = null;
        gameObject.SetActive(true);
        SetText(message, cancelAction != null);
    }

    /// <summary>Shows the message with the close button, which runs the cancel.</summary>
    public void ShowLoaderWithCancel(bool isAnimated, string message, Action onCancel)
    {
        cancelAction = onCancel;
        gameObject.SetActive(true);
        SetText(message, true);
    }

    /// <summary>The close button.</summary>
    public void OnCancel()
    {
        HideLoader(false);
        // Cleared before it runs, so an action that shows the loader again does not keep the old
        // cancel.
        Action action = cancelAction;
        cancelAction = null;
        if (action != null)
            action();
    }
}
