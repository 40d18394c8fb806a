/*
 * Thin wrappers around App42's gift, user and social services for a single gift type, giftName.
 * Each wrapper passes its two delegates on through a UnityCallBack, which adapts them to the SDK's
 * callback interface. The services come from AppWarpManager.Instance, which is read in Start, so
 * the calls work from then on.
 */
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AppWarpGiftManager : MonoBehaviour
{
    private AppWarpManager appWarpManager;
    
    /// <summary>
    /// This is the gift type that every gift call here uses; it is serialized, so the scene may set
    /// another.
    /// </summary>
    [SerializeField]
    private string giftName = "Test5";   
    // Start is called before the first frame update
    void Start()
    {
        appWarpManager = AppWarpManager.Instance;
    }

    private void OnEnable()
    {        
    }

    private void OnDisable()
    {
    }

    public void SendGift(string userName, IList<string> recipientList, Action<object> onSuccess, Action<Exception> onException)
    {        
        appWarpManager.giftService.SendGift(giftName, userName, recipientList, "FREE GIFT FOR YOU !", new UnityCallBack(onSuccess, onException));
    }

    public void DistributeGift(string userName, Action<object> onSuccess, Action<Exception> onException)
    {       
        // A single recipient gets 1000 of the gift in one distribution; the database manager uses
        // this for a newly made Facebook user.
        IList<string> recipientList = new List<string>();
        recipientList.Add(userName);
        int quantity = 1000;
        appWarpManager.giftService.DistributeGifts(giftName, recipientList, quantity, new UnityCallBack(onSuccess, onException));
    }

    public void RequestGift(string userName, string facebookUserName,  IList<string> recipientList, Action<object> onSuccess, Action<Exception> onException)
    {        
        // The sender's Facebook name and own document id are joined by the *TAG* marker, so both
        // travel in the one request message.
        string message = facebookUserName + "*TAG*" + appWarpManager.appWarpDatabaseManager.documentId;
        appWarpManager.giftService.RequestGift(giftName, userName, recipientList, message, new UnityCallBack(onSuccess, onException));
    }

    public void GetGiftRequest(string userName, Action<object> onSuccess, Action<Exception> onException)
    {        
        appWarpManager.giftService.GetGiftRequest(giftName, userName, new UnityCallBack(onSuccess, onException));
    }

    public void AcceptGiftRequest(string requestId, string userName, Action<object> onSuccess, Action<Exception> onException)
    {     
        appWarpManager.giftService.AcceptGiftRequest(requestId, userName, new UnityCallBack(onSuccess, onException));
    }

    public void GetMyGifts(string userName, Action<object> onSuccess, Action<Exception> onException)
    {     
        // Returns the gift count for this gift type and user, not a list of gifts.
        appWarpManager.giftService.GetGiftCount(giftName, userName, new UnityCallBack(onSuccess, onException));
    }

    public void GetUser(string name, Action<object> onSuccess, Action<Exception> onException)
    {
        appWarpManager.userService.GetUser(name, new UnityCallBack(onSuccess, onException));
    }

    public void GetFacebookFriends(Action<object> onSuccess, Action<Exception> onException)
    {        
        // Needs a current Facebook access token, since the friends list is looked up from its
        // token string.
        appWarpManager.socialService.GetFacebookFriendsFromAccessToken(AccessToken.CurrentAccessToken.TokenString, new UnityCallBack(onSuccess, onException));
    }
    
    public void CreateUser(string name, Action<object> onSuccess, Action<Exception> onException)
    {        
        // Uses the same user layout as the database manager: a random password and an address
        // built from the name.
        appWarpManager.userService.CreateUser(name, AppWarpDatabaseManagerNew.NewPassword(), name + "@fb.com", new UnityCallBack(onSuccess, onException));
    }

    public void UpdateUserProfile(com.shephertz.app42.paas.sdk.csharp.user.User user, string docId, Action<object> onSuccess, Action<Exception> onException)
    {
        // The first name is the signed-in Facebook user's name and the last name is the document
        // id, matching what sign-in reads back.
        com.shephertz.app42.paas.sdk.csharp.user.User.Profile profile = new com.shephertz.app42.paas.sdk.csharp.user.User.Profile(user);

        profile.SetFirstName(FacebookManager1.instance.fbUser.name);
        profile.SetLastName(docId);
        appWarpManager.userService.CreateOrUpdateProfile(user, new UnityCallBack(onSuccess, onException));
    }
}

/// <summary>
/// Adapts a success delegate and a failure delegate to App42's callback interface; a null delegate
/// makes that outcome do nothing.
/// </summary>
public class UnityCallBack : com.shephertz.app42.paas.sdk.csharp.App42CallBack
{
    public Action<object> onSuccess;
    public Action<Exception> onException;

    public UnityCallBack(Action<object> onSuccess, Action<Exception> onException)
    {
        this.onSuccess = onSuccess;
        this.onException = onException;
    }    

    public void OnSuccess(object response)
    {
        if(onSuccess != null)
        {
            onSuccess(response);
        }
    }
    public void OnException(Exception e)
    {
        if (onException != null)
        {
            onException(e);
        }
    }
}
