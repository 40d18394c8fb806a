/*
 * Plain serializable record of the player's server-side values; it neither validates nor sends,
 * and DatabaseHandler.AddEnergy changes its energy directly.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class ServerPlayerData
{
    public int energy;

    public int primaryCurrency;

    public int secondaryCurrency;

    public int currentLevel;

    public string energyTime;

    public string lastLoginDateTime;

    public int rewardDayIndex;

    public List<string> facebookFriendsId;
}
