/*
 * Shows one friend who sent energy and claims that gift as one extra energy point. Claiming saves
 * the old refill time, adds energy and saves through UpdateEnergyData. Success marks the friend's
 * pref entry with "-1" and tells giftView, while failure takes back the energy and restores the
 * time.
 */
using com.shephertz.app42.paas.sdk.csharp.social;
using UnityEngine;
using UnityEngine.UI;

public class GiftResponseFriend : MonoBehaviour
{
    public Social.Friends fbFriendDetail;
    public Text playerName;
    public GiftView giftView;
    string playerId;
    // The refill time before a claim, put back when its save fails.
    string claimedEnergyTime;

    void OnEnable()
    {
        playerId = fbFriendDetail.GetId();
        SetData();
    }

    public void OnClaimGift()
    {
        giftView.loadingPanel.SetActive(true);
        UpdatePlayerData();
    }

    void SetData()
    {
        playerName.text = fbFriendDetail.name;
    }
    void UpdatePlayerData()
    {
        claimedEnergyTime = DataManager.instance.levelPlayerData.energyTime;
        DataManager.instance.levelPlayerData.energy++;
        // At 5 or more energy the refill time is set to "-1", e.g. 4 becoming 5 sets it.
        if (DataManager.instance.levelPlayerData.energy >= 5)
        {
            DataManager.instance.levelPlayerData.energyTime = "-1";
        }
        DataManager.instance.levelPlayerData.UpdateEnergyData(OnUpdateDataSuccess, OnUpdateDataFailed);
    }

    void OnUpdateDataSuccess(object response)
    {
        giftView.loadingPanel.SetActive(false);
        // The pref entry is keyed by the friend's id.
        DataManager.instance.SetStringPrefData(playerId, "-1");
        giftView.OnReceivedGiftFromFriends();
    }

    void OnUpdateDataFailed(System.Exception e)
    {
        // The energy goes back, so claiming again gives it once.
        DataManager.instance.levelPlayerData.energy--;
        DataManager.instance.levelPlayerData.energyTime = claimedEnergyTime;
        giftView.loadingPanel.SetActive(false);
        Debug.Log("Exception : " + e);
    }
}
