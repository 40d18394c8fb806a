/*
 * Drives a three-tab gifting screen over the player's Facebook friends: asking friends for gifts,
 * answering their gift requests, and listing gifts received. Each tab handler clears the item
 * container, disables its own tab button, empties facebookFriendsGifts and fetches through the
 * gift manager. The success callbacks then instantiate one prefab row per entry and give it this
 * view. OnSendButtonClicked works out the active tab from which button is disabled and sends the
 * ids in facebookFriendsGifts. A successful request is recorded both in
 * levelPlayerData.facebookFriendsId and as a per-friend server-time preference. Those two records
 * later decide which friends may be asked again and which show as received.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.social;
using Facebook.Unity;
using System;
using com.shephertz.app42.paas.sdk.csharp.gift;

public class GiftView : MonoBehaviour
{
    public Transform container;
    public GameObject facebookFriendPrefab;
    public GameObject sendGiftPrefab;
    public GameObject receivedGiftPrefab;
    public GameObject loadingPanel;
    public GameObject facebookLoginPanel;
    public Text message;
    public Button buttonSendGift;
    public Button buttonRequestGift;
    public Button buttonReceivedGifts;

    private string facebookUserId;
    private string facebookUserName;
    private User serverUser;
    /// <summary>
    /// Friend list cached from the last successful fetch. The request tab fetches again while it is
    /// null or empty; the received tab fetches only while it is null.
    /// </summary>
    private Social fbFriends;
    /// <summary>
    /// Ids that OnSendButtonClicked sends. It is cleared whenever a tab loads, and after a
    /// successful request its ids are recorded as asked.
    /// </summary>
    public List<string> facebookFriendsGifts = new List<string>();

    private void OnEnable()
    {
        RemoveAllChildren();

        // The stored flag says a Facebook login happened before. If the SDK session is gone, the
        // screen hides itself and starts registration with Facebook again; otherwise it opens on
        // the request tab.
        if(DataManager.instance.GetIntPrefData("IS_FB_LOGGEDIN") == 1)
        {
            facebookLoginPanel.SetActive(false);
            loadingPanel.SetActive(true);
            if(!FB.IsLoggedIn)
            {
                this.gameObject.SetActive(false);
                AppWarpManager.Instance.appWarpDatabaseManager.RegisterWithFacebook();
            }
            else
            {
                OnRequestGiftToFriends();
            }
        }
        else
        {
            facebookLoginPanel.SetActive(true);
        }
    }

    public void OnSendButtonClicked()
    {
        loadingPanel.SetActive(true);
        // After any tab handler runs, DisableButtons leaves exactly one tab button
        // non-interactable, and that button identifies the active tab. The request tab sends a
        // gift request, the send tab sends gifts, and on the received tab neither branch runs.
        if(!buttonRequestGift.interactable)
        {
            AppWarpManager.Instance.appWarpGiftManager.RequestGift(FacebookManager1.instance.fbUser.id, FacebookManager1.instance.fbUser.name, facebookFriendsGifts,OnGiftRequestSendSuccess,OnGiftSendFail);
        }
        else if(!buttonSendGift.interactable)
        {
            AppWarpManager.Instance.appWarpGiftManager.SendGift(FacebookManager1.instance.fbUser.id,facebookFriendsGifts, OnGiftSendSuccess, OnGiftSendFail);
        }
    }

    public void OnRequestGiftToFriends()
    {
        loadingPanel.SetActive(true);
        RemoveAllChildren();
        DisableButtons(buttonRequestGift);
        facebookFriendsGifts.Clear();
        
        // Fetches only when there is no cached list or the list is empty. Otherwise, passing null
        // tells OnFBFrinedSuccess to reuse fbFriends.
        if (fbFriends == null || fbFriends.GetFriendList().Count <= 0)
        {
            AppWarpManager.Instance.appWarpGiftManager.GetFacebookFriends(OnFBFrinedSuccess,OnFBFrinedFail);
        }
        else
        {
            OnFBFrinedSuccess(null);
        }
    }

    public void OnSendGiftToFriend()
    {
        loadingPanel.SetActive(true);
        RemoveAllChildren();
        DisableButtons(buttonSendGift);
        facebookFriendsGifts.Clear();
        // Loads the gift requests addressed to this player. OnReceivedRequestFreindSuccess turns
        // each one into a GiftRequestFriend row.
        AppWarpManager.Instance.appWarpGiftManager.GetGiftRequest(FacebookManager1.instance.fbUser.id, OnReceivedRequestFreindSuccess,OnReceivedRequestFreindFail);
    }

    public void OnReceivedGiftFromFriends()
    {
        RemoveAllChildren();
        DisableButtons(buttonReceivedGifts);
        facebookFriendsGifts.Clear();
        GetReceivedGifts();
    }

    /// <summary>
    /// Passes the request straight to the gift manager, handing the caller's callbacks on
    /// unchanged.
    /// </summary>
    public void OnAcceptRequest(string requestId,string receipent, Action<object> onSuccess, Action<Exception> onFail) 
    {
        AppWarpManager.Instance.appWarpGiftManager.AcceptGiftRequest(requestId, receipent, onSuccess, onFail);
    }

    public void OnLoginToFacebook()
    {
        AppWarpManager.Instance.appWarpDatabaseManager.RegisterWithFacebook();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stamps each requested friend id with the current server time, stored as a string.
    /// CanSendRequestTo later parses that stamp to enforce the wait before the same friend can be
    /// asked again.
    /// </summary>
    void StoreSentFBRequests()
    {
        for (int i=0;i<facebookFriendsGifts.Count;i++)
        {
            DataManager.instance.SetStringPrefData(facebookFriendsGifts[i], AppWarpManager.Instance.serverTime.currentTime.ToString());
        }
    }

    /// <summary>
    /// Re-enables all three tab buttons and then disables the chosen one, so the disabled button
    /// always marks the active tab.
    /// </summary>
    private void DisableButtons(Button buttonToDeactive)
    {
        buttonReceivedGifts.interactable = true;
        buttonRequestGift.interactable = true;
        buttonSendGift.interactable = true;
        buttonToDeactive.interactable = false;
    }
    private void RemoveAllChildren()
    {
        message.gameObject.SetActive(false);
        // Destroy takes effect only at the end of the frame, so the count read once stays valid
        // for the whole loop. The message text is hidden too, so a stale empty-list note does not
        // linger.
        int count = container.GetChildCount();
        for (var i = count - 1; i >= 0; i--)
        {
            GameObject.Destroy(container.GetChild(i).gameObject);
        }
    }

    private void OnGiftRequestSendSuccess(object response)
    {
        // Records the asked friends in the player data and then saves it. The timestamps are
        // stored and the tab is reloaded only once that save succeeds.
        for (int i=0;i<facebookFriendsGifts.Count;i++)
        {
            DataManager.instance.levelPlayerData.facebookFriendsId.Add(facebookFriendsGifts[i]);
        }
        AppWarpManager.Instance.appWarpDatabaseManager.UpdatePlayerData(OnFriendIdRequestedSuccess,OnFriendIdRequestedFail);
    }

    private void OnFriendIdRequestedSuccess(object response)
    {
        // Must run before OnRequestGiftToFriends, because that call clears facebookFriendsGifts.
        // The reload then filters out the friends just asked, since their timestamps are fresh.
        StoreSentFBRequests();
        OnRequestGiftToFriends();
    }

    private void OnFriendIdRequestedFail(Exception e)
    {
        Debug.Log("Exception : " + e);
        loadingPanel.SetActive(false);
    }

    private void OnGiftSendSuccess(object response)
    {
        Debug.Log("GIFT RESILT SUCCESS");
        loadingPanel.SetActive(false);
    }

    private void OnGiftSendFail(Exception e)
    {
        Debug.Log("GIFT RESULT FAILED "+e);
        loadingPanel.SetActive(false);
    }

    /// <summary>
    /// Uses fbFriends as fetched by an earlier tab; while there is none (a fetch failed or has not
    /// answered yet), it fetches them itself and lists the gifts then.
    /// </summary>
    void GetReceivedGifts()
    {
        if (fbFriends == null)
        {
            loadingPanel.SetActive(true);
            AppWarpManager.Instance.appWarpGiftManager.GetFacebookFriends(response => { fbFriends = (Social)response; GetReceivedGifts(); }, OnFBFrinedFail);
            return;
        }
        loadingPanel.SetActive(false);
        int itemAdded = 0;
        for (int i=0;i<fbFriends.GetFriendList().Count;i++)
        {
            if(IsReceivedGiftFrom(fbFriends.GetFriendList()[i].GetId()))
            {
                itemAdded++;
                AddReceivedGiftItem(fbFriends.GetFriendList()[i]);
            }
        }
        if (itemAdded == 0)
        {
            message.text = "No REceived Gifts";
            message.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Returns false for friends this player has asked (listed in facebookFriendsId) and for
    /// friends whose stored value is "-1". Any other stored value, such as a request timestamp,
    /// counts as a received gift.
    /// </summary>
    bool IsReceivedGiftFrom(string id)
    {
        string data = DataManager.instance.GetStringPrefData(id);
        if(DataManager.instance.levelPlayerData.facebookFriendsId.Contains(id) || data == "-1")
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    void AddReceivedGiftItem(Social.Friends appWarpFriend)
    {
        GameObject item = Instantiate(receivedGiftPrefab);
        item.transform.SetParent(container, false);
        GiftResponseFriend friend = item.GetComponent<GiftResponseFriend>();
        friend.fbFriendDetail = appWarpFriend;
        friend.giftView = this;
        item.SetActive(true);
    }

    /// <summary>
    /// A null response means the cached fbFriends is reused, so it must be non-null in that case.
    /// Only friends that pass CanSendRequestTo get a row, so if every friend is filtered out, no
    /// rows appear and no message is shown.
    /// </summary>
    private void OnFBFrinedSuccess(object response)
    {
        if (response != null)
            fbFriends = (Social)response;
        if (fbFriends.GetFriendList().Count > 0)
        {
            for (int i = 0; i < fbFriends.GetFriendList().Count; i++)
            {
                if (CanSendRequestTo(fbFriends.GetFriendList()[i].GetId()))
                {
                    AddFriendItem(fbFriends.GetFriendList()[i]);
                }
            }
        }
        else
        {
            message.text = "No Friends To Show";
            message.gameObject.SetActive(true);
        }
        loadingPanel.SetActive(false);
    }

    void AddFriendItem(Social.Friends appWarpFriend)
    {
        GameObject item = Instantiate(facebookFriendPrefab);
        item.transform.SetParent(container, false);
        FacebookFriendGift friend = item.GetComponent<FacebookFriendGift>();
        // A friend already asked gets no toggle. Otherwise a stored "-1" allows the toggle, and
        // any other stored value hides it and labels the row "Already Received".
        if (DataManager.instance.levelPlayerData.facebookFriendsId.Contains(appWarpFriend.GetId()))
            friend.canShowToggle = false;
        else
        {
            string data = DataManager.instance.GetStringPrefData(appWarpFriend.id);
            if(data.Equals("-1"))
            {
                friend.canShowToggle = true;
            }
            else
            {
                friend.canShowToggle = false;
                friend.message.text = "Already Received";
            }
        }
        friend.fbFriendDetail = appWarpFriend;
        friend.giftView = this;
        item.SetActive(true);
    }

    /// <summary>
    /// True when the stored value is "-1", or when at least 2 * 60 server-time units have passed
    /// since the stamp. Example: a stamp of 1000 with a current time of 1130 gives 130 ≥ 120, so
    /// true; a current time of 1100 gives 100, so false. Any value other than "-1" must parse as a
    /// long.
    /// </summary>
    bool CanSendRequestTo(string id)
    {
        string data = DataManager.instance.GetStringPrefData(id);
        if(data.Equals("-1") || AppWarpManager.Instance.serverTime.currentTime - long.Parse(data) >= (2 * 60))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void OnFBFrinedFail(Exception e)
    {
        Debug.LogError("=== OnFBFrinedFail " + e);
        loadingPanel.SetActive(false);
    }

    void OnReceivedRequestFreindSuccess(object response)
    {
        loadingPanel.SetActive(false);
        Gift giftResponse = (Gift)response;
        // One GiftRequestFriend row per pending request, or the empty message when there are none.
        if(giftResponse.GetRequestsList().Count > 0)
        {
            for (int i=0;i<giftResponse.GetRequestsList().Count;i++)
            {
                GameObject item = Instantiate(sendGiftPrefab);
                item.transform.SetParent(container, false);
                GiftRequestFriend friend = item.GetComponent<GiftRequestFriend>();
                friend.requestFriendDetail = giftResponse.GetRequestsList()[i];
                friend.giftView = this;
                item.SetActive(true);
            }
        }
        else
        {
            message.text = "No Gift Requests";
            message.gameObject.SetActive(true);
        }
    }

    void OnReceivedRequestFreindFail(Exception e)
    {
        Debug.LogError("Exception : " + e);
        loadingPanel.SetActive(false);
    }
}
