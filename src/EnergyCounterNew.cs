/*
 * Shows energy as a number and as a bar, and while a refill is counting it recomputes the time
 * left from the server clock each second. When the time runs out, one point is added and saved,
 * and a new countdown starts unless energy is full.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class EnergyCounterNew : MonoBehaviour
{
    public Text timerText;
    public Text EnergyText;
    public long totalTimeForNextEnergyInSeconds;
    public Image energyProgress;

    private void OnEnable()
    {
        // Each point fills a fifth of the bar, so 5 points fill it.
        energyProgress.fillAmount = 0.2f*DataManager.instance.levelPlayerData.energy;
        EnergyText.text = DataManager.instance.levelPlayerData.energy.ToString();
        if (!DataManager.instance.levelPlayerData.energyTime.Equals("-1"))
        {
            StartCoroutine(StartTimer());
            timerText.gameObject.SetActive(true);
        }
        else
        {
            timerText.gameObject.SetActive(false);
        }
    }

    void AddEnergy()
    {
        if (DataManager.instance.levelPlayerData.energy < 5)
        {
            DataManager.instance.levelPlayerData.energy += 1;
            if (DataManager.instance.levelPlayerData.energy >= 5)
            {
                DataManager.instance.levelPlayerData.energyTime = "-1";                
            }
            else
            {
                // Below the cap, the next point is counted from now.
                DataManager.instance.levelPlayerData.energyTime = AppWarpManager.Instance.serverTime.currentTime.ToString();
            }

            // The timer restarts from the save callbacks, and both of them lead to
            // OnUpdateDataSuccess.
            DataManager.instance.levelPlayerData.UpdateEnergyData(OnUpdateDataSuccess, OnUpdateDataFailed);
        }

        EnergyText.text = DataManager.instance.levelPlayerData.energy.ToString();
        energyProgress.fillAmount = 0.2f * DataManager.instance.levelPlayerData.energy;
    }

    private void OnUpdateDataSuccess(object response)
    {
        if (!DataManager.instance.levelPlayerData.energyTime.Equals("-1"))
        {
            StartCoroutine(StartTimer());
            timerText.gameObject.SetActive(true);
        }
        else
        {
            timerText.gameObject.SetActive(false);
        }
    }

    private void OnUpdateDataFailed(Exception e)
    {
        Debug.Log("Exception : " + e);
        // The energy stays counted here and goes with the next save; the countdown goes on.
        OnUpdateDataSuccess(null);
    }
    IEnumerator StartTimer()
    {
        while (true)
        {
            // With 1800 seconds per point, an energyTime of 1000 and a server time of 2500, 300
            // seconds remain, shown as 5:00.
            long timeRemain = totalTimeForNextEnergyInSeconds - (AppWarpManager.Instance.serverTime.currentTime - Int64.Parse(DataManager.instance.levelPlayerData.energyTime));
            if (timeRemain <= 0)
            {
                AddEnergy();
                // Stops after one point; the next timer starts once the save returns.
                break;
            }
            timerText.text = string.Format("{0}:{1:00}",timeRemain/60, timeRemain%60);
            yield return new WaitForSecondsRealtime(1);
        }
    }
}
