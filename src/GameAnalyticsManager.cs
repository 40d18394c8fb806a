/*
 * Each public Track method builds an event name from a fixed prefix, joined with colons to an enum
 * member's name or a count where one is given, and hands it to NewDesignEvent, which logs it
 * behind "Design event : ". Callers reach it through the static Instance, so nothing can be
 * recorded that way until Awake has run.
 */
using UnityEngine;

/// <summary>Records what the player uses and shares as design events (written to the log here).</summary>
public class GameAnalyticsManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; a second instance woken later would replace it.
    /// </summary>
    public static GameAnalyticsManager Instance;

    public enum BatNameTrack { Smasher }
    public enum SocialSharingTrack { FBSimpleMatchFeed, FBAppRequest }
    public enum EnergyProductsTrack { TAGDrink, FastEnergyUpdate, BoostEnergyUpdate, TwoXEnergy, FourXEnergy, InfiniteEnergy }

    void Awake()
    {
        Instance = this;
    }

    void NewDesignEvent(string eventName)
    {
        Debug.Log("Design event : " + eventName);
    }

    public void TrackBatUsed(BatNameTrack bat)
    {
        // An enum value joins by its member name, e.g. BatUsed:Smasher.
        NewDesignEvent("BatUsed:" + bat);
    }

    public void TrackEnvironmentUsed(string environment)
    {
        NewDesignEvent("EnvironmentUsed:" + environment);
    }

    public void TrackSocialSharing(SocialSharingTrack sharing)
    {
        NewDesignEvent("SocialSharing:" + sharing);
    }

    public void TrackEnergyProductPurchase(EnergyProductsTrack product)
    {
        NewDesignEvent("EnergyProductPurchase:" + product);
    }

    public void TrackPowerShotUsed()
    {
        NewDesignEvent("PowerShotUsed");
    }

    /// <summary>A rewarded ad paid out: golden balls or else energy, and how many.</summary>
    public void TrackVideoAds(bool isGoldenBalls, int reward)
    {
        // TrackVideoAds(false, 5) logs "Design event : VideoAds:Energy:5".
        NewDesignEvent("VideoAds:" + (isGoldenBalls ? "GoldenBalls" : "Energy") + ":" + reward);
    }

    public void TrackVideoAdForRandomRewardRequest()
    {
        NewDesignEvent("VideoAdForRandomReward:Request");
    }

    public void TrackVideoAdForRandomRewardApplied()
    {
        NewDesignEvent("VideoAdForRandomReward:Applied");
    }
}
