/*
 * Handles one incoming gift request by splitting its message into the sender's name and document
 * id. Accepting runs a chain of callbacks: giftView.OnAcceptRequest, then loading the friend's
 * stored player data, removing the recipient from its facebookFriendsId, saving it back, and
 * finally telling giftView the gift was sent. A failure at any of these steps logs the exception
 * and hides the loading panel.
 */
using com.shephertz.app42.paas.sdk.csharp.gift;
using UnityEngine;
using UnityEngine.UI;

public class GiftRequestFriend : MonoBehaviour
{
    public Gift.Requests requestFriendDetail;
    public Text playerName;
    public Text playerMessage;
    public GiftView giftView;
    string playerId;

    public string message;
    public string friendName;
    public string friendDocumentId;
    public string requestId;

    LevelPlayerData levelPlayerData;

    void OnEnable()
    {
        message = requestFriendDetail.GetMessage();
        // The message is name, marker, document id: text before "*TAG*" is the name and text after
        // its 5 characters is the id, e.g. "x*TAG*42" gives "x" and "42".
        friendName = message.Substring(0, message.IndexOf("*TAG*"));
        friendDocumentId = message.Substring(message.IndexOf("*TAG*") + 5);
        playerName.text = friendName;
        requestId = requestFriendDetail.GetRequestId();
        playerId = requestFriendDetail.GetSender();
    }

    public void OnAcceptGiftRequest()
    {
        giftView.loadingPanel.SetActive(true);
        Debug.LogError("Accept Gift Request " + requestFriendDetail.GetRecipient());
        giftView.OnAcceptRequest(requestFriendDetail.GetRequestId(), requestFriendDetail.GetRecipient(), OnGiftSendSuccess, OnFail);
    }

    void OnGiftSendSuccess(object response)
    {
        Debug.LogError("ON GIFT SEND SUCCESS");
        AppWarpManager.Instance.appWarpDatabaseManager.GetData(friendDocumentId, OnRetriveFriendData, OnFail);
    }

    void OnRetriveFriendData(object response)
    {
        var result = response as com.shephertz.app42.paas.sdk.csharp.storage.Storage;
        // Only the first document of the result is read.
        var dataString = result.GetJsonDocList()[0].GetJsonDoc();
        levelPlayerData = Newtonsoft.Json.JsonConvert.DeserializeObject<LevelPlayerData>(dataString);
        levelPlayerData.facebookFriendsId.Remove(requestFriendDetail.GetRecipient());
        AppWarpManager.Instance.appWarpDatabaseManager.UpdateFriendData(Newtonsoft.Json.JsonConvert.SerializeObject(levelPlayerData), friendDocumentId, OnFriendDataUpdateSuccess, OnFail);
    }

    void OnFriendDataUpdateSuccess(object response)
    {
        giftView.OnSendGiftToFriend();
    }

    void OnFail(System.Exception e)
    {
        Debug.LogError("Exception : " + e);
        giftView.loadingPanel.SetActive(false);
    }
}
