/*
 * Shows one Facebook friend with name and downloaded picture, and adds or removes that friend's id
 * in the gift view's facebookFriendsGifts list. On enable it shows either the add button or a
 * message, depending on canShowToggle.
 */
using com.shephertz.app42.paas.sdk.csharp.social;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class FacebookFriendGift : MonoBehaviour
{
    public Social.Friends fbFriendDetail;
    public Text playerName;
    public RawImage playerProfile;
    public GiftView giftView;
    string playerId;

    public bool canShowToggle;
    public GameObject buttonAddFriend;
    public Text message;

    void OnEnable()
    {
        playerName.text = fbFriendDetail.GetName();
        StartCoroutine(LoadProfile());
        playerId = fbFriendDetail.GetId();

        if (canShowToggle)
        {
            buttonAddFriend.SetActive(true);
            message.gameObject.SetActive(false);
        }
        else
        {
            buttonAddFriend.SetActive(false);
            message.gameObject.SetActive(true);
        }
    }

    public void AddFriend()
    {
        // No duplicate check, so two calls add the id twice and RemoveFriend then takes out only
        // one.
        giftView.facebookFriendsGifts.Add(playerId);
    }

    public void RemoveFriend()
    {
        if (giftView.facebookFriendsGifts.Contains(playerId))
        {
            giftView.facebookFriendsGifts.Remove(playerId);
        }
    }

    IEnumerator LoadProfile()
    {
        var www = new WWW(fbFriendDetail.GetPicture());
        yield return www;
        playerProfile.texture = www.texture;
    }
}
