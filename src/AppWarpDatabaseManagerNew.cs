/*
 * Signs the player in to App42 as a device user or, when a Facebook sign-in was saved, as a
 * Facebook user, then loads that user's player document from storage into DataManager and reports
 * it to LevelUnlockManager. The user's profile last name holds the storage document id, so a found
 * user leads straight to its document. A new user instead gets the current local player data
 * inserted as a fresh document, and its profile is then linked to it. documentId is the state that
 * every storage call here shares, and the callbacks chain one request to the next, so isDataLoaded
 * turns true only at the end of a chain. After a Facebook user's document loads or a new Facebook
 * profile is saved, the device user is deleted permanently and a preference records the Facebook
 * sign-in for the next start.
 */
using Facebook.Unity;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AppWarpDatabaseManagerNew : MonoBehaviour
{
    public bool isDataLoaded;

    private AppWarpManager appWarpManager;

    [SerializeField]
    private string dbName = "TEST", collectionName = "Levels";

    private string userName;
    private string userId;
    private com.shephertz.app42.paas.sdk.csharp.user.User serverUser;

    /// <summary>
    /// Id of the player's storage document; calls that take no id of their own use it, and the gift
    /// manager sends it in gift requests.
    /// </summary>
    public string documentId;

    bool isLoggedInWithFacebook;

    //Running Fetching Data
    public void UpdatePlayerData(Action<object> onSuccess, Action<Exception> OnUpdateFailed)
    {
        // Sends the whole local player data as JSON to update the document at documentId, so a
        // sign-in chain must have set the id first.
        string json = JsonConvert.SerializeObject(DataManager.instance.levelPlayerData);
        UpdateServerData(json, documentId, onSuccess, OnUpdateFailed);
    }

    public void UpdateFriendData(string json, string friendDocId, Action<object> onSuccess, Action<Exception> OnUpdateFailed)
    {        
        // Works like UpdatePlayerData, but on a friend's document and with JSON that the caller
        // builds.
        UpdateServerData(json, friendDocId, onSuccess, OnUpdateFailed);
    }
    //-----------------runny fetching data complete

    Action<object> onDataUpdateSuccess;
    Action<Exception> onDataUpdateFail;

    public void RegisterWithFacebook()
    {
        HandleUserViaFacebook();
    }
    private IEnumerator Start()
    {
        // Start runs after Awake of the scene's active objects, so Instance and its services are
        // built by now.
        appWarpManager = AppWarpManager.Instance;

        // A saved 1 means the last run ended signed in through Facebook; any other value takes the
        // device path.
        if (DataManager.instance.GetIntPrefData("IS_FB_LOGGEDIN") == 1)
        {
            // Waits up to about 10 seconds of frame time, one frame per pass, for the Facebook SDK
            // to initialize; if it still isn't ready, neither sign-in path runs.
            float waitTime = 10;
            while (!FB.IsInitialized && waitTime > 0)
            {
                waitTime -= Time.deltaTime;
                if (FB.IsInitialized)
                {
                    waitTime = 0;
                }
                yield return null;
            }

            if (FB.IsInitialized)
            {
                HandleUserViaFacebook();
            }
        }
        else
        {
            HandleUserViaDevice();
        }
    }    

    private void HandleUserViaDevice()
    {
        // The device's unique identifier is used as the App42 user name; if the lookup fails, that
        // user is created.
        userId = SystemInfo.deviceUniqueIdentifier;        
        appWarpManager.userService.GetUser(userId, new UnityCallBack(OnGetUserSuccess, OnGetUserFail));
    }

    private void OnGetUserSuccess(object response)
    {
        com.shephertz.app42.paas.sdk.csharp.user.User user = (com.shephertz.app42.paas.sdk.csharp.user.User)response;
        
        // When documentId already holds an id, such as the device document loaded before a
        // Facebook sign-in, that document is deleted and the found user's document takes its
        // place.
        if (!string.IsNullOrEmpty(documentId))
        {
            // The delete's callbacks load whatever documentId holds when they run, which by then
            // is the found user's id, set on the next line.
            DeleteDeviceUserData(documentId);
            documentId = user.GetProfile().GetLastName();
        }
        else
        {
            // The profile last name holds the document id, as UpdateUserProfile writes it.
            documentId = user.GetProfile().GetLastName();
            GetData(documentId, OnGetPlayerDataSuccess, OnFail);
        }        
    }

    //Device User Data Deleted
    private void DeleteDeviceUserData(string oldDocumentId)
    {
        appWarpManager.storageService.DeleteDocumentById(dbName, collectionName, oldDocumentId, new UnityCallBack(UserOldDataDeletedSuccess, UserOldDataDeletedFail));
    }

    /// <summary>
    /// Both outcomes of the delete go on to load the document at documentId, so a failed delete
    /// never stops sign-in.
    /// </summary>
    private void UserOldDataDeletedSuccess(object response)
    {
        GetData(documentId, OnGetPlayerDataSuccess, OnFail);
    }

    private void UserOldDataDeletedFail(Exception e)
    {
        GetData(documentId, OnGetPlayerDataSuccess, OnFail);
    }
    //---------------Completed

    private void OnGetPlayerDataSuccess(object response)
    {
        // Only the first document of the result is read, and the parsed data goes through
        // LevelPlayerData's handler before energy is brought up to date.
        com.shephertz.app42.paas.sdk.csharp.storage.Storage storage = (com.shephertz.app42.paas.sdk.csharp.storage.Storage)response;
        LevelPlayerData playerData = JsonConvert.DeserializeObject<LevelPlayerData>(storage.GetJsonDocList()[0].GetJsonDoc());
        LevelPlayerData.OnPlayerDataFatchedFromServer(playerData);
        SetEnergyData();

        // With a Facebook session, loading ends as making a new Facebook user does: the data is
        // marked loaded, the device user is deleted and the Facebook flag is saved.
        if (FB.IsLoggedIn)
        {
            OnFbProfileUpdateSuccess(null);
        }
    }

    private void SetEnergyData()
    {
        // energyTime holds, as text, the server-clock second that the refill count runs from; "-1"
        // marks full energy with no refill counting.
        if (long.Parse(DataManager.instance.levelPlayerData.energyTime) != -1)
        {
            // Counts whole minutes since energyTime by the server clock; integer division drops
            // the remainder.
            long minute = (appWarpManager.serverTime.currentTime - long.Parse(DataManager.instance.levelPlayerData.energyTime)) / 60;
            Debug.LogError(minute);
            if (minute >= 30)
            {
                int timerNumber = 0;
                // Each whole 30 minutes gives one point, up to 5. Reaching the cap sets minute to
                // -1, which plain subtraction can't produce because it stops at 0 or more, and
                // that ends the loop. For example, energy 2 and 75 minutes: two passes give energy
                // 4 with 15 minutes left, so energyTime moves on by 3600 seconds. With energy 4
                // and 95 minutes, the first pass gives 5, the second finds the cap, and energyTime
                // becomes "-1".
                while (minute >= 30)
                {
                    timerNumber++;
                    minute -= 30;
                    if (DataManager.instance.levelPlayerData.energy < 5)
                    {
                        DataManager.instance.levelPlayerData.energy += 1;
                    }
                    else
                    {
                        minute = -1;
                    }
                }

                if (minute == -1)
                {
                    DataManager.instance.levelPlayerData.energyTime = "-1";
                }
                else
                {
                    // The start moves on by only the counted half-hours, so the leftover minutes
                    // still count toward the next point.
                    DataManager.instance.levelPlayerData.energyTime = (long.Parse(DataManager.instance.levelPlayerData.energyTime) + timerNumber * 30 * 60).ToString();
                }

                // The changed energy is saved before the data counts as loaded; both callbacks
                // then finish loading.
                DataManager.instance.levelPlayerData.UpdateEnergyData(OnUpdateDataSuccess, OnUpdateDataFailed);
            }
            else
            {
                // Under 30 minutes nothing changes, so nothing is saved.
                isDataLoaded = true;
                LevelUnlockManager.instance.OnPlayerDataRecieved();
            }
        }
        else
        {
            isDataLoaded = true;
            LevelUnlockManager.instance.OnPlayerDataRecieved();
        }
    }

    private void OnUpdateDataSuccess(object response)
    {
        Debug.LogError("ON UPDATE DATA SUCCESS");

        // The response carries a document, which is read as in OnGetPlayerDataSuccess, so the
        // local data matches what was saved.
        com.shephertz.app42.paas.sdk.csharp.storage.Storage storage = (com.shephertz.app42.paas.sdk.csharp.storage.Storage)response;
        LevelPlayerData playerData = JsonConvert.DeserializeObject<LevelPlayerData>(storage.GetJsonDocList()[0].GetJsonDoc());
        LevelPlayerData.OnPlayerDataFatchedFromServer(playerData);

        isDataLoaded = true;
        LevelUnlockManager.instance.OnPlayerDataRecieved();
    }

    private void OnUpdateDataFailed(Exception e)
    {
        
        Debug.LogError("ON UPDATE DATA FAILED");

        // The document was read and its energy is counted up here; the next energy save sends it.
        isDataLoaded = true;
        LevelUnlockManager.instance.OnPlayerDataRecieved();
    }
    private void OnGetUserFail(Exception e)
    {        
        // No user exists under this device id yet, so one is made with a random password and an
        // address built from the id; the local player data then becomes its first document.
        appWarpManager.userService.CreateUser(userId, NewPassword(), userId + "@device.example", new UnityCallBack(OnDeviceUserCreated, OnFail));
    }    

    private void OnDeviceUserCreated(object response)
    {
        // The user is kept for the profile update once the document id is known.
        serverUser = (com.shephertz.app42.paas.sdk.csharp.user.User)response;
        AddData(JsonConvert.SerializeObject(DataManager.instance.levelPlayerData), OnPlayerDataSavedSucces, OnFail);
    }

    private void OnPlayerDataSavedSucces(object response)
    {
        com.shephertz.app42.paas.sdk.csharp.storage.Storage storage = (com.shephertz.app42.paas.sdk.csharp.storage.Storage)response;
        
        // The inserted document's id becomes documentId and is written into the new user's profile
        // last name.
        documentId = storage.GetJsonDocList()[0].GetDocId();        
        // The guest name gets a random number from 1000 up to, but not including, int.MaxValue.
        UpdateUserProfile(serverUser, "Guest" + UnityEngine.Random.Range(1000, int.MaxValue), storage.GetJsonDocList()[0].GetDocId(), OnUpdateUserProfileSuccess, OnFail);
    }

    private void OnUpdateUserProfileSuccess(object response)
    {
        isDataLoaded = true;
        LevelUnlockManager.instance.OnPlayerDataRecieved();
        Debug.Log("DEVICE USER CREATED SUCCESSFULLY");
    }
    
    /// <summary>
    /// This shared failure handler only logs, so a chain that fails here leaves isDataLoaded false.
    /// </summary>
    private void OnFail(Exception e)
    {
        Debug.LogError("APPWARP EXCEPTION :" + e);
    }

    private void HandleUserViaFacebook()
    {
        FacebookManager1.instance.LogIn(onFacebookLoggedIn);
    }

    private void onFacebookLoggedIn(FBUser fbuser)
    {
        // A null user ends the Facebook path with nothing loaded.
        if (fbuser != null)
        {            
            userName = fbuser.name;
            userId = fbuser.id;
            // The Facebook id is used as the App42 user name; success goes to the shared
            // OnGetUserSuccess and failure goes to Facebook user creation.
            appWarpManager.userService.GetUser(userId, new UnityCallBack(OnGetUserSuccess, OnFBGetUserFail));
        }
    }

    private void OnFBGetUserFail(Exception e)
    {
        // A Facebook user missing from App42 is created with a random password and an address
        // built from the Facebook id.
        appWarpManager.userService.CreateUser(userId, NewPassword(), userId + "@fb.com", new UnityCallBack(OnFbUserCreated, OnFail));
    }

    /// <summary>
    /// A random password for a new user: the game finds its user by name and never signs in with
    /// the password, so none is kept.
    /// </summary>
    public static string NewPassword()
    {
        // 24 random bytes encode to 32 Base64 characters with no padding.
        byte[] secret = new byte[24];
        using (System.Security.Cryptography.RandomNumberGenerator random = System.Security.Cryptography.RandomNumberGenerator.Create())
        {
            random.GetBytes(secret);
        }
        return Convert.ToBase64String(secret);
    }

    private void OnFbUserCreated(object response)
    {
        Debug.Log("FACEBOOK USER CREATED SUCCESS");
        serverUser = (com.shephertz.app42.paas.sdk.csharp.user.User)response;
        // The new user first gets its gift allotment under the current Facebook id, and then its
        // profile.
        AppWarpManager.Instance.appWarpGiftManager.DistributeGift(FacebookManager1.instance.fbUser.id, OnGiftDistributeSuccess, OnGiftDistributeFail);        
    }

    private void OnGiftDistributeSuccess(object respose)
    {
        // The profile links the new Facebook user to whatever documentId holds; after a device
        // sign-in that is the device user's document, so its data carries over.
        UpdateUserProfile(serverUser, userName, documentId, OnFbProfileUpdateSuccess, OnFail);
    }

    private void OnGiftDistributeFail(Exception e)
    {
        Debug.LogError("Exception : " + e);
        // The gifts are an extra; the new user is linked to its document all the same.
        UpdateUserProfile(serverUser, userName, documentId, OnFbProfileUpdateSuccess, OnFail);
    }

    private void OnFbProfileUpdateSuccess(object response)
    {
        isDataLoaded = true;
        LevelUnlockManager.instance.OnPlayerDataRecieved();

        // Deletes the App42 user named by this device's id, with the deletePermanent header. The
        // Facebook flag is saved only when that delete succeeds, so a failed delete leaves the
        // next start on the device path.
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("deletePermanent", "true");
        appWarpManager.userService.SetOtherMetaHeaders(headers);
        appWarpManager.userService.DeleteUser(SystemInfo.deviceUniqueIdentifier, new UnityCallBack(OnDeleteuserSuccess, OnFail));
    }


    private void OnDeleteuserSuccess(object response)
    {
        DataManager.instance.SetIntPrefData("IS_FB_LOGGEDIN", 1);
        Debug.Log("USER DELETED SUCCESS");
    }
    private void UpdateServerData(string json, string documentId, Action<object> onSuccess, Action<Exception> onException)
    {
        // The documentId parameter hides the field of the same name, so callers choose which
        // document is updated.
        appWarpManager.storageService.UpdateDocumentByDocId(dbName, collectionName, documentId, json, new UnityCallBack(onSuccess, onException));
    }

    private void UpdateUserProfile(com.shephertz.app42.paas.sdk.csharp.user.User user, string name, string docId, Action<object> onSuccess, Action<Exception> onException)
    {
        Debug.LogError(name+"------------"+ docId);
        // The profile is built on the given user, and then the user is sent; the first name holds
        // the display name and the last name the document id that sign-in reads back.
        com.shephertz.app42.paas.sdk.csharp.user.User.Profile profile = new com.shephertz.app42.paas.sdk.csharp.user.User.Profile(user);

        profile.SetFirstName(name);
        profile.SetLastName(docId);
        appWarpManager.userService.CreateOrUpdateProfile(user, new UnityCallBack(onSuccess, onException));

        
    }

    public void AddOrUpdateKeysJson(Dictionary<string, object> keysToAddOrUpdate, Action<object> onSuccess, Action<Exception> onException)
    {
        // Changes only the listed keys of the player's document at documentId.
        appWarpManager.storageService.AddOrUpdateKeys(dbName, collectionName, documentId, keysToAddOrUpdate, new UnityCallBack(onSuccess, onException));
    }
    
    private void AddData(string JsonToAdd, Action<object> onSuccess, Action<Exception> onException)
    {        
        // App42 gives the new document its id, which comes back in the response.
        appWarpManager.storageService.InsertJSONDocument(dbName, collectionName, JsonToAdd, new UnityCallBack(onSuccess, onException));
    }

    public void GetData(string documentId,Action<object> onSuccess, Action<Exception> onException)
    {
        // Looks up one document by id in this database and collection; callers read element 0 of
        // the result.
        appWarpManager.storageService.FindDocumentById(dbName,collectionName,documentId, new UnityCallBack(onSuccess, onException));
    }
}
