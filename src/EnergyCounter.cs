/*
 * Shows the player's energy and, while energyTime isn't "-1", counts down to the next point on the
 * server clock. When the countdown ends it adds the point, saves the energy and starts the next
 * countdown until the maximum is reached.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;


public class EnergyCounter : MonoBehaviour
{
    public GameObject nextEnergyCountPanel;

    public Text energyText;
    public Text timerText;

    public int maxEnergy = 5;

    public int energyUpdateTimeInSeconds;

    public int tickTime = 1;

    long currentTime;
    long lastEnergyUpdateTime;
    int currentEnergy;

    void OnEnable()
    {        
        currentEnergy = DataManager.instance.levelPlayerData.energy;
        energyText.text = currentEnergy.ToString();
        // "-1" means no refill is counting, so the panel is hidden.
        if (DataManager.instance.levelPlayerData.energyTime.Equals("-1"))
        {
            nextEnergyCountPanel.SetActive(false);
        }
        else
        {
            nextEnergyCountPanel.SetActive(true);
            CalculateNextEnergy();
        }
    }

    private void CalculateNextEnergy()
    {
        currentTime = AppWarpManager.Instance.serverTime.currentTime;
        lastEnergyUpdateTime = Convert.ToInt64(DataManager.instance.levelPlayerData.energyTime);

        if (currentEnergy < maxEnergy)
        {
            // The time left is the interval minus the seconds since energyTime: with an interval
            // of 1800 and 600 seconds elapsed, the point comes in 1200 seconds. At the maximum, no
            // countdown starts.
            long energyUpdateTime = energyUpdateTimeInSeconds - (currentTime - lastEnergyUpdateTime);
            StartCoroutine(UpdateEnergyAfter(energyUpdateTime));
        }
    }

    IEnumerator UpdateEnergyAfter(long time)
    {
        // The countdown runs alongside the wait and only updates the text.
        StartCoroutine(EnergyCountDown(time));
        yield return new WaitForSecondsRealtime(time);

        // The point is added to the player's energy as it is now, then saved and shown.
        currentEnergy = DataManager.instance.levelPlayerData.energy;
        currentEnergy++;
        DataManager.instance.levelPlayerData.energy = currentEnergy;
        energyText.text = currentEnergy.ToString();

        if (currentEnergy >= maxEnergy)
        {
            DataManager.instance.levelPlayerData.energyTime = "-1";
            nextEnergyCountPanel.SetActive(false);
        }
        else
        {
            // The next point is counted from when this one was due.
            DataManager.instance.levelPlayerData.energyTime = (lastEnergyUpdateTime + energyUpdateTimeInSeconds).ToString();
            CalculateNextEnergy();
        }
        DataManager.instance.levelPlayerData.UpdateEnergyData();

    }
    IEnumerator EnergyCountDown(long time)
    {
        while (time > 0)
        {
            yield return new WaitForSecondsRealtime(tickTime);
            time -= tickTime;
            // Shows minutes and zero-padded seconds, so 1199 appears as 19:59.
            timerText.text = string.Format("{0}:{1:00}", time / 60, time % 60);
        }
    }
}
