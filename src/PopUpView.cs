/*
 * Shows a message pop-up with the given text and stores a close callback. Pressing OK runs that
 * callback, if there is one, and then hides the view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PopUpView : MonoBehaviour
{
    public Text textMsg;
    public const string NOT_ENOUGH_COIN = "Not Enough Coin";

    Action actionClose;

    public void ShowView(string textMsg, Action actionClose)
    {
        this.textMsg.text = textMsg;
        // Each show replaces the previously stored callback.
        this.actionClose = actionClose;
        ShowView();
    }

    void ShowView()
    {
        this.gameObject.SetActive(true);
    }

    void HideView()
    {
        this.gameObject.SetActive(false);
    }

    public void OnClickOK()
    {
        if (actionClose != null)
        {
            actionClose();
        }
        HideView();
    }
}
