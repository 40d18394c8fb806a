using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;

/// <summary>
/// Singleton that handles Facebook init, login, invites and sharing. Invites and shares add coins
/// to TotalPoints and save the data at once.
/// </summary>
public class FacebookManager1 : MonoBehaviour {
	public static FacebookManager1 instance;
	public FBUser fbUser;
	private object invitedTo;
	private Action<FBUser> onLogIn;
	public List<string> permissions = new List<string>() { "public_profile", "email", "user_friends" };
	public string FriendSelectorTitle = string.Empty;
	public string FriendSelectorMessage = "Derp";
	public int maxFriendsSelector = 5;
	public delegate void OnFacebookLogin(bool state);
	public static event OnFacebookLogin onFacebookLogin;
	public delegate void OnFacebookLogout(bool state);

	public static event OnFacebookLogout onFacebookLogout;
	public delegate void OnFacebookUserAllDetailsAquired(bool state);

	public static event OnFacebookUserAllDetailsAquired onFacebookUserAllDetailsAquired;
	void Awake()
	{
		// Set in Awake so other scripts can use instance from their own Start.
		instance = this;
	}
	void Start () {
		InitializeFacebook ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// In the editor only, a Space key press grants the invite reward for five friends without any
		// Facebook call.
		#if UNITY_EDITOR
		if (Input.GetKeyDown (KeyCode.Space)) {
			TestMethod ();
		}
		#endif
	}


	/// <summary>
	/// Each tap moves one step forward: init, then login, then the request dialog. The player must
	/// tap again after each step completes.
	/// </summary>
	public void InviteFriends(){
		if (!FB.IsInitialized) {
			Debug.Log ("Initialize! ");
			FB.Init(InitCallback, OnHideUnity);
		}
		else if (!FB.IsLoggedIn) {
			LoginToFacebook();
		}
		else {
			// The "app_non_users" filter limits the selector to friends who do not play yet, with
			// at most maxFriendsSelector picks.
			FB.AppRequest(
				FriendSelectorMessage,
				null,
				new List<object>() {"app_non_users"},
				null,
				maxFriendsSelector,
				null,
				FriendSelectorTitle,
				OnFriendsInvited
			);
		}
	}

	public void ShareOnFacebook(){
		Uri uri = new Uri("https://play.google.com/store/apps/details?id=com.example.tabletennis3d&hl=en");
		FB.FeedShare (
			string.Empty,
			uri,
			"Play Table Tennis 3D!!\nAvailable on:-\n PlayStore :-<href>https://play.google.com/store/apps/details?id=com.example.tabletennis3d&hl=en</href>\nItunes :-<href>https://itunes.apple.com/app/table-tennis-3d/id000000000?mt=8</href>",
			string.Empty,
			string.Empty,
			null,
			string.Empty,
			OnSharedOnFacebook
		);
	}

	/// <summary>
	/// The callback gets null when login or the profile query fails, so callers must handle null.
	/// </summary>
	public void LogIn(Action<FBUser> onLogIn)
	{
		this.onLogIn = onLogIn;

		if (!FB.IsLoggedIn)
		{
			FB.LogInWithReadPermissions(permissions, OnLogInWithReadPermissions);
		}
		else
		{
			GetMe();
		}
	}

	private void OnLogInWithReadPermissions(ILoginResult result)
	{
		if (string.IsNullOrEmpty(result.Error))
		{
			GetMe();
		}
		else
		{
			// Assumes onLogIn was set by LogIn; this callback is only registered from there.
			onLogIn(null);
		}
	}

	private void GetMe()
	{
		// The field list fixes the JSON shape parsed into FBUser; fields not declared in FBUser
		// are dropped.
		FB.API("me?fields=id,email,name,first_name,last_name,picture,score", HttpMethod.GET, OnUserDetail);
	}

	private void OnUserDetail(IGraphResult result)
	{
		if (string.IsNullOrEmpty(result.Error))
		{
			fbUser = JsonConvert.DeserializeObject<FBUser>(result.RawResult);
			onLogIn(fbUser);
		}
		else
		{
			onLogIn(null);
		}
	}

	private void InitializeFacebook(){
		if (!FB.IsInitialized){
			// Initialize the Facebook SDK
			FB.Init(InitCallback, OnHideUnity);
		}
		else{
			// Already initialized, signal an app activation App Event
			FB.ActivateApp();
		}
	}
	
	private void LoginToFacebook()
	{
		if (!FB.IsInitialized) {
			FB.Init(InitCallback, OnHideUnity);
		}
		else {
			if (!FB.IsLoggedIn) {
				FB.LogInWithReadPermissions(permissions, AuthCallback);
			}
		}
	}
	private void OnSharedOnFacebook(IShareResult result){
		if (result.Error == null) {
			Debug.Log(result.RawResult);
			// A share with no error can still have been cancelled, which shows up as a "cancelled"
			// key.
			if(result.ResultDictionary.ContainsKey("cancelled")){
				//Share Canceled
				GuiManager.instance.popUpMessagePanel.SetInstructions("Sorry ! There Is Something Wrong. Please Try Again.",null,null,false,false);
				GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
			}
			else{
				GuiManager.instance.popUpMessagePanel.SetInstructions("Success! \n You Get " + DataManager.instance.careerData.RewardAndAddvertising.FBShareReward + " Free GB",null,DataManager.instance.careerData.RewardAndAddvertising.FBShareReward+string.Empty,true,false);
				GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
				// The reward amount comes from careerData, and WriteData saves it right away so it
				// survives a crash.
				DataManager.instance.tableTennisData.TotalPoints += DataManager.instance.careerData.RewardAndAddvertising.FBShareReward;
				DataManager.instance.WriteData();
				GameAnalyticsManager.Instance.TrackSocialSharing(GameAnalyticsManager.SocialSharingTrack.FBSimpleMatchFeed);
			}
		}
		else {
			GuiManager.instance.popUpMessagePanel.SetInstructions("Sorry ! There Is Something Wrong. Please Try Again.",null,null,false,false);
			GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
		}
		GuiManager.instance.loaderPopup.HideLoader(false);
	}
	private void OnFriendsInvited (IAppRequestResult result){
		if (result.Error == null) {
			// "to" holds the invited IDs as one comma-separated string; it is null when no one was
			// picked.
			result.ResultDictionary.TryGetValue ("to", out invitedTo);
			char [] sep = {','};
			string invitedIds = (string)invitedTo;
			string[] invitedFriends = invitedIds != null ? invitedIds.Split (sep) : new string[0];
			if (invitedFriends.Length > 0) {
				GameAnalyticsManager.Instance.TrackSocialSharing(GameAnalyticsManager.SocialSharingTrack.FBAppRequest);
				// Reward is 20 coins per invitee, so 3 friends give 60.
				GuiManager.instance.popUpMessagePanel.SetInstructions("Congratulations ! You Get Free Gold Balls ",null,string.Empty+((invitedFriends.Length)*20),true,false);
				GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
				DataManager.instance.tableTennisData.TotalPoints += ((invitedFriends.Length)*20);
				DataManager.instance.achievementData.UpdateAchievementValues (AchievementType.INVITE_FRIENDS, (invitedFriends.Length));
				DataManager.instance.WriteData ();
			}
			GuiManager.instance.loaderPopup.HideLoader(false);
		}
	}

	private void TestMethod(){
		GameAnalyticsManager.Instance.TrackSocialSharing(GameAnalyticsManager.SocialSharingTrack.FBAppRequest);
		GuiManager.instance.popUpMessagePanel.SetInstructions("Congratulations ! You Get Free Gold Balls ",null,string.Empty+(5*20),true,false);
		GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
		DataManager.instance.tableTennisData.TotalPoints += (5*20);
		DataManager.instance.achievementData.UpdateAchievementValues (AchievementType.INVITE_FRIENDS, 5);
		DataManager.instance.WriteData ();
		GuiManager.instance.loaderPopup.HideLoader(false);
	}
	
	private void InitCallback ()
	{
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp ();
		} else {
			Debug.Log ("Failed to Initialize the Facebook SDK");
		}
	}
	
	/// <summary>
	/// Timescale 0 pauses gameplay while Facebook's UI covers the game and 1 resumes it.
	/// </summary>
	private void OnHideUnity (bool isGameShown)
	{
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}
		
	/// <summary>
	/// Only this login path raises onFacebookLogin; LogIn reports through its own callback.
	/// </summary>
	private void AuthCallback (ILoginResult result) {
		if (FB.IsLoggedIn) {
			// AccessToken class will have session details
			var aToken = AccessToken.CurrentAccessToken;
			// Print current access token's User ID
			Debug.Log(aToken.UserId);
			// Print current access token's granted permissions
			foreach (string perm in aToken.Permissions) {
				Debug.Log(perm);
			}
			if(onFacebookLogin != null)
			{
				onFacebookLogin(true);
			}

		} else {
			Debug.Log ("User cancelled login");
		}
	}
}
