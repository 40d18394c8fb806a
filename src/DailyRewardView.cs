/*
 * Decides from server time and the saved login date whether to show the daily reward panel and
 * which day to highlight, then claims that day's reward. CheckForDailyReward sets currentDay,
 * ShowView marks that card, and OnClaim advances rewardDayIndex, stamps the server date, adds PC
 * and SC and saves through the database manager. A failed save restores the saved index and date
 * and subtracts the added reward, while success hides the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyRewardView : MonoBehaviour
{
    /// <summary>
    /// Index into dailyRewards of the offered card; OnClaim adds that card's reward and the failure
    /// handler reads it again to take the same reward back.
    /// </summary>
    public int currentDay;
    public List<DailyRewardItem> dailyRewards;
    public GameObject panelLoading;
    // The day index and date before a claim, put back when its save fails.
    private int claimedDayIndex;
    private string claimedLoginDateTime;
    public void CheckForDailyReward()
    {
        // -1 means nothing has been claimed yet, so the first card is offered.
        if (DataManager.instance.levelPlayerData.rewardDayIndex == -1)
        {
            currentDay = 0;
            ShowView();
        }
        else
        {
            // Compares calendar dates only: a last login late one day and server time early the
            // next gives 1. Below 1 shows nothing, from 1 up to 2 continues the streak, 2 or more
            // starts again at day 0.
            double l_dayDifference = (AppWarpManager.Instance.serverTime.currentDateTime.Date - DateTime.Parse(DataManager.instance.levelPlayerData.lastLoginDateTime).Date).TotalDays;
            if (l_dayDifference >= 1 && l_dayDifference < 2)
            {
                currentDay = DataManager.instance.levelPlayerData.rewardDayIndex;
                ShowView();
            }
            else if (l_dayDifference >= 2)
            {
                currentDay = 0;
                ShowView();
            }
        }
    }

    public void ShowView()
    {
        gameObject.SetActive(true);
        panelLoading.SetActive(false);
        for (int i = 0; i < dailyRewards.Count; i++)
        {
            if (currentDay == i)
            {
                dailyRewards[i].SetActive(true);
            }
            else
            {
                dailyRewards[i].SetActive(false);
            }
            // Titles count from 1: index 0 reads "DAY 1".
            dailyRewards[i].textTitle.text = "DAY " + (i + 1);
        }
    }

    public void OnClaim()
    {
        panelLoading.SetActive(true);
        claimedDayIndex = DataManager.instance.levelPlayerData.rewardDayIndex;
        claimedLoginDateTime = DataManager.instance.levelPlayerData.lastLoginDateTime;
        if (currentDay == 0)
        {
            DataManager.instance.levelPlayerData.rewardDayIndex = 1;
        }
        else
        {
            DataManager.instance.levelPlayerData.rewardDayIndex++;
        }
        // The index wraps after the last day, e.g. index 6 plus one is 7 and is stored as 0.
        if (DataManager.instance.levelPlayerData.rewardDayIndex >= 7)
        {
            DataManager.instance.levelPlayerData.rewardDayIndex = 0;
        }
        DataManager.instance.levelPlayerData.lastLoginDateTime = AppWarpManager.Instance.serverTime.currentDateTime.ToString();
        DataManager.instance.levelPlayerData.PC = DataManager.instance.levelPlayerData.PC + dailyRewards[currentDay].reward.pc;
        DataManager.instance.levelPlayerData.SC = DataManager.instance.levelPlayerData.SC + dailyRewards[currentDay].reward.sc;
        AppWarpManager.Instance.appWarpDatabaseManager.UpdatePlayerData(OnUpdateDataSuccess, OnUpdateDataFailed);
    }

    private void OnUpdateDataSuccess(object response)
    {
        panelLoading.SetActive(false);
        gameObject.SetActive(false);
    }

    private void OnUpdateDataFailed(Exception e)
    {
        Debug.LogError("Something Went Wrong");
        // Nothing of the claim stays, so claiming again gives the reward once.
        DataManager.instance.levelPlayerData.rewardDayIndex = claimedDayIndex;
        DataManager.instance.levelPlayerData.lastLoginDateTime = claimedLoginDateTime;
        DataManager.instance.levelPlayerData.PC = DataManager.instance.levelPlayerData.PC - dailyRewards[currentDay].reward.pc;
        DataManager.instance.levelPlayerData.SC = DataManager.instance.levelPlayerData.SC - dailyRewards[currentDay].reward.sc;
        panelLoading.SetActive(false);
    }
}
