using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A message with the energy and golden balls it gives, if any.</summary>
public class PopUpMessagePanel : MonoBehaviour
{
    public Text labelMessage;
    public Text labelEnergy;
    public Text labelGoldenBalls;
    public GameObject successEffect;

    public void SetInstructions(string message, string energy = null, string goldenBalls = null, bool isSuccess = false, bool keepEffect = false)
    {
        labelMessage.text = message;
        labelEnergy.text = energy != null ? energy : string.Empty;
        labelEnergy.gameObject.SetActive(energy != null);
        labelGoldenBalls.text = goldenBalls != null ? goldenBalls : string.Empty;
        labelGoldenBalls.gameObject.SetActive(goldenBalls != null);
        successEffect.SetActive(isSuccess || keepEffect);
        gameObject.SetActive(true);
    }

    Action closeAction;

    /// <summary>A plain message; the action runs when it is closed.</summary>
    public void ShowMessageWithAction(string message, Action action = null)
    {
        closeAction = action;
        SetInstructions(message);
    }

    /// <summary>The same message; the action runs when it is closed.</summary>
    public void SetInstructionsWithAction(string message, string energy, string goldenBalls, bool isSuccess, bool keepEffect, Action action)
    {
        SetInstructions(message, energy, goldenBalls, isSuccess, keepEffect);
        closeAction = action;
    }

    /// <summary>The close button.</summary>
    public void OnClose()
    {
        gameObject.SetActive(false);
        Action action = closeAction;
        closeAction = null;
        if (action != null)
            action();
    }
}
