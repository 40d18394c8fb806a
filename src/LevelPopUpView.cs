/*
 * Asks the player whether to buy 30 more seconds or a revive, charging SC unless the current level
 * is at or below a configured free level index. Each ShowViewFor method stores the yes and no
 * callbacks and the price for its question. OnYes or OnNo then runs the stored callback and closes
 * the view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LevelPopUpView : MonoBehaviour
{
    public Text textDis;
    public GameObject goSC;
    public Text textSC;

    [Header("Data")]
    public int freeTimeLevelIndex;
    public int timeSC;
    public int freeReviveLevelIndex;
    public int reviveSC;

    /// <summary>
    /// Callbacks and price for the question on screen; each ShowViewFor call replaces them.
    /// </summary>
    private Action actionYes, actionNo;
    private int sc;

    public void ShowViewForTime(Action actionYes, Action actionNo)
    {
        this.actionYes = actionYes;
        this.actionNo = actionNo;
        textDis.text = "Want 30s more times?";
        // Example: with freeTimeLevelIndex 5, level index 5 is free and index 6 costs timeSC.
        if (LevelManager.Instance.currentLevelData.globalLevelIndex <= freeTimeLevelIndex)
        {
            sc = 0;
        }
        else
        {
            sc = timeSC;
        }
        SetSC();
        ShowView();
    }

    public void ShowViewForRevive(Action actionYes, Action actionNo)
    {
        this.actionYes = actionYes;
        this.actionNo = actionNo;
        textDis.text = "Want to Revive?";
        if (LevelManager.Instance.currentLevelData.globalLevelIndex <= freeReviveLevelIndex)
        {
            sc = 0;
        }
        else
        {
            sc = reviveSC;
        }
        SetSC();
        ShowView();
    }

    public void ShowView()
    {
        gameObject.SetActive(true);
    }

    public void HideView()
    {
        gameObject.SetActive(false);
    }

    private void SetSC()
    {
        // A zero price hides the SC badge entirely.
        if (sc > 0)
        {
            textSC.text = sc.ToString();
            goSC.SetActive(true);
        }
        else
        {
            goSC.SetActive(false);
        }
    }

    public void OnYes()
    {
        // If the player cannot pay, the IAP shop opens and the method returns early. The popup
        // stays open and actionYes does not run.
        if (sc > 0)
        {
            if (DataManager.instance.levelPlayerData.SC >= sc)
            {
                DataManager.instance.levelPlayerData.SC -= sc;
            }
            else
            {
                GuiManager.instance.levelShopView.ShowView(LevelShopViewType.IAP);
                return;
            }
        }

        if (actionYes != null)
        {
            actionYes.Invoke();
        }
        HideView();
    }

    public void OnNo()
    {
        if (actionNo != null)
        {
            actionNo.Invoke();
        }
        HideView();
    }
}
