/*
 * Runs Appodeal ads for the game as a singleton. Start sets up and initializes the SDK for
 * interstitial, rewarded and non-skippable video, then tries a single entry interstitial, which is
 * retried whenever an interstitial finishes loading. Callers request ads through ShowVideoAD or
 * ShowVideoOrIntertitialAd, which store adPurpose and activate tempCollider. The SDK's close and
 * finish callbacks start coroutines that, at the end of the frame, run OnVideoFinished or
 * OnIntertialFinish; these read adPurpose to grant a full or halved reward, save data and report
 * analytics. isShowingEntryAd keeps the entry interstitial's close from granting anything.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

using System.Collections;
				
/// <summary>
/// Serializable so Unity can store and edit these counters as the inspector fields winSpot,
/// loseSpot and abandonedSpot of AdManager1.
/// </summary>
[System.Serializable]
public class AdSpotCounter
{
	public int counter;
	public int adAfterMatches;
}

				
public class AdManager1 : Singleton<AdManager1>, IInterstitialAdListener,IRewardedVideoAdListener, INonSkippableVideoAdListener
{
	public AdSpotCounter winSpot;
	public AdSpotCounter loseSpot;
	public AdSpotCounter abandonedSpot;
	/// <summary>
	/// Set only while the entry interstitial is up, so its close clears the flag in
	/// WaitAndCallOnIntertialFinish instead of running OnIntertialFinish.
	/// </summary>
	bool isShowingEntryAd=false;
	/// <summary>
	/// Cleared when the first entry ad is shown, so at most one entry interstitial appears per run
	/// unless something sets it back to true.
	/// </summary>
	public bool canShowEntryAd=true;
	/// <summary>
	/// Activated when an ad is requested and deactivated by the finish handlers, the failure paths
	/// and an unfinished rewarded close; the entry interstitial never touches it.
	/// </summary>
	public GameObject tempCollider;
    /// <summary>
    /// Returns true when the stored count has reached 2 and resets it to 0; otherwise it increments
    /// and returns false. From the default of -5, calls see -5 through 1 and return false, so the
    /// first true comes on the eighth call and after that on every third call.
    /// </summary>
    public static bool IsShowForceAd()
    {
        if (ForceAdCounter == 2) { ForceAdCounter = 0; return true; }
        ForceAdCounter++;
        return false;
    }

    /// <summary>
    /// Reads and writes PlayerPrefs under "FAC" on every access, so the count survives restarts; -5
    /// is returned while nothing is stored.
    /// </summary>
    public static int ForceAdCounter
    {
        get { return PlayerPrefs.GetInt("FAC", -5); }
        set { PlayerPrefs.SetInt("FAC", value); }
    }
	/// <summary>
	/// Set just before an ad is shown and read once it ends to choose the reward; a later request
	/// overwrites it, so only the latest request's purpose is honoured.
	/// </summary>
	internal VideoAdPurpose adPurpose;

	private string appKey = "YOUR_APPODEAL_APP_KEY";
     internal int startZondeIndex;

	/// <summary>
	/// Networks are disabled and callbacks registered before Appodeal.initialize so they apply from
	/// the start; auto-caching is then enabled for the two video types.
	/// </summary>
	void Initialize()
	{
		// Hide Appodeal Networks
		Appodeal.disableNetwork("yandex");
		Appodeal.disableNetwork("mailru");
		Appodeal.disableNetwork("flurry");
		Appodeal.disableNetwork("mopub");
		Appodeal.disableNetwork("inmobi");
		Appodeal.disableNetwork("startapp");
	    
		// Setting Logger level
		Appodeal.setLogLevel(Appodeal.LogLevel.Debug);
	    
		// Adds Callbacks to Appodeal SDK
		Appodeal.setInterstitialCallbacks(this);
		Appodeal.setRewardedVideoCallbacks (this);
		Appodeal.setNonSkippableVideoCallbacks (this);
	    
		// Initializing Appodeal SDK
		Appodeal.initialize(appKey, Appodeal.NON_SKIPPABLE_VIDEO | Appodeal.REWARDED_VIDEO | Appodeal.INTERSTITIAL);	    	    
		Appodeal.setAutoCache(Appodeal.NON_SKIPPABLE_VIDEO, true); 	    
		Appodeal.setAutoCache (Appodeal.REWARDED_VIDEO, true);
	}
	#region In Application Void 
	  public void onSkippableVideoLoaded()
	    {
	       print("Skippable Video loaded");
	    }
	    
	    /// <summary>
	    /// Called when skippable video failed to load.
	    /// </summary>
	    public void onSkippableVideoFailedToLoad()
	    {
	        print("Skippable Video failed");
	    }
	    
	    /// <summary>
	    /// Called when skippable video show.
	    /// </summary>
	    public void onSkippableVideoShown()
	    {
	        print("Skippable Video opened");
	    }
	    
	   public  void onSkippableVideoClosed()
	    {
	        print("Skippable Video closed");           
	        // Skippable and non-skippable closes both go through the same deferred
	        // OnVideoFinished, so they grant the full reward for the current adPurpose.
	        StartCoroutine(WaitAndCallOnVideoAdFinish());
	    }
	    
	   public  void onSkippableVideoFinished()
	    {
	        print("Skippable Video finished");
	    }
	    
	   public  void onNonSkippableVideoLoaded()
	    {
	        print("NonSkippable Video loaded");
	    }
	    /// <summary>
	    /// Called when non-skippable video failed to load.
	    /// </summary>
	   public  void onNonSkippableVideoFailedToLoad()
	    {
	        print("NonSkippable Video failed");
	    }
	    /// <summary>
	    /// Called when non-skippable video show.
	    /// </summary>
	   public  void onNonSkippableVideoShown()
	    {
	        print("NonSkippable Video opened");
	    }
	    
	   public  void onNonSkippableVideoClosed()
	    {
			print("NonSkippable Video closed");  
	        print("Skippable Video closed");           
	        StartCoroutine(WaitAndCallOnVideoAdFinish());
	    }
	    
	   public  void onNonSkippableVideoFinished()
	    {
	        print("NonSkippable Video finished");
	    }

    #endregion
	//____________________________________________INTERSTITIAL______________________
	//Intersttital
	#region Intersttital Callback
	public void onInterstitialLoaded()
	{
		print("Interstitial loaded");   
		// Retries the entry ad whenever an interstitial loads, covering the case where none was
		// ready in Start; canShowEntryAd limits this to one showing.
		ShowEntryAd ();   
	}
	public void onInterstitialFailedToLoad()
	{
		print("Interstitial failed");
	}
	public void onInterstitialShown()
	{
		print("Interstitial opened");
	}
	public void onInterstitialClosed()
	{
		print("Interstitial closed");
		StartCoroutine(WaitAndCallOnIntertialFinish());
	}
	public void onInterstitialClicked()
	{
		print("Interstitial clicked");
	}

	/// <summary>
	/// Waits for the end of the current frame so the reward and UI changes run in Unity's frame
	/// loop after the SDK callback has returned.
	/// </summary>
	IEnumerator WaitAndCallOnVideoAdFinish()
	{
		yield return new WaitForEndOfFrame();
		OnVideoFinished();
	}
	IEnumerator WaitAndCallOnIntertialFinish()
	{
		yield return new WaitForEndOfFrame();
		// The entry interstitial grants nothing, and its close only clears the flag; any other
		// interstitial goes to OnIntertialFinish with the current adPurpose.
		if (isShowingEntryAd) {
			isShowingEntryAd = false;
		} else {
			OnIntertialFinish ();
		}	
	}
	 
	#endregion
	//------------------------------------------------------------------------
	//Rewarded Video
	#region Rewarded Video Callback Handlers
	public void onRewardedVideoLoaded()
	{
		print("Rewarded Video loaded");	
	}
	public void onRewardedVideoFailedToLoad()
	{
		print("Rewarded Video failed");	
	}
	public void onRewardedVideoShown()
	{
		print("Rewarded Video opened");
	}
	/// <summary>
	/// Rewarded videos pay out on finish, not here; the closed(bool) overload below handles only an
	/// early close.
	/// </summary>
	public void onRewardedVideoClosed()
	{
		print("Rewarded Video closed");	
	}
	public void onRewardedVideoFinished(int amount, string name)
	{
		Debug.Log("Rewarded Video Finished");	
		StartCoroutine(WaitAndCallOnVideoAdFinish());
	}
	#endregion

	void Start()
	{
		//Initialize the Ad Components
		Initialize ();
		ShowEntryAd ();
	}
    /// <summary>
    /// A call with a single argument resolves to this overload rather than the one with optional
    /// parameters. Unlike that one, it also handles Appodeal.show returning false by turning the
    /// collider off and showing the no-ad popup; analytics records only the not-loaded case.
    /// </summary>
    public void ShowVideoAD(VideoAdPurpose purpose)
    {
        adPurpose = purpose;
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO))
        {
			tempCollider.SetActive (true);
            Debug.Log("Video Available");
            if (!Appodeal.show(Appodeal.REWARDED_VIDEO))
            {
				tempCollider.SetActive (false);
                Debug.Log("No Add Available");
                ShowNoVideoAdPopup();
				return;
            }         
        }
        else
        {
            Debug.Log("No Add Available");
            ShowNoVideoAdPopup();
			AnalyticsManager.Instance.TrackAdNotShown ();
        }
    }
    /// <summary>
    /// Shows any ad type, rewarded by default; the result of Appodeal.show is not checked, so the
    /// collider stays on until a callback turns it off.
    /// </summary>
    public void ShowVideoAD(VideoAdPurpose purpose=VideoAdPurpose.NONE,int adType=Appodeal.REWARDED_VIDEO)
    {
        adPurpose = purpose;
        if (Appodeal.isLoaded(adType))
        {
			tempCollider.SetActive (true);
			Debug.Log ("Vedio Available");
			Appodeal.show (adType);
        }
        else
        {
            Debug.Log("No Add Available");
            ShowNoVideoAdPopup();
			AnalyticsManager.Instance.TrackAdNotShown ();
        }
    }
	/// <summary>
	/// Needs both the flag and a loaded interstitial; otherwise nothing happens and a later
	/// onInterstitialLoaded can try again.
	/// </summary>
	public void ShowEntryAd()
	{
		if (canShowEntryAd && Appodeal.isLoaded (Appodeal.INTERSTITIAL)) {
			canShowEntryAd = false;
			isShowingEntryAd = true;
			Appodeal.show (Appodeal.INTERSTITIAL);
		}
	}
	/// <summary>
	/// Does nothing for players with the in-app purchase. Because adPurpose is NONE, the finish
	/// handlers only close dialogs and the collider, so neither ad type grants a reward here;
	/// rewarded video is preferred.
	/// </summary>
	public void ShowVideoOrIntertitialAd()
	{
		if (DataManager.instance.tableTennisData.IsInAppPurchased==true)
			return;
		adPurpose = VideoAdPurpose.NONE;

		tempCollider.SetActive (true);

		if (Appodeal.isLoaded (Appodeal.REWARDED_VIDEO)) {
			Appodeal.show (Appodeal.REWARDED_VIDEO);
		}else
		if (Appodeal.isLoaded (Appodeal.INTERSTITIAL)) {
			Appodeal.show (Appodeal.INTERSTITIAL);
		}else{
			tempCollider.SetActive (false);
		}
		return ;
	}
	/// <summary>
	/// Closes both dialogs first, then reopens the message panel with the reward text; NONE, or any
	/// purpose without a case, only closes them.
	/// </summary>
	public  void OnVideoFinished()
	{
		tempCollider.SetActive (false);
		
		GuiManager.instance.popUpMessagePanel.gameObject.SetActive (false);
        GuiManager.instance.confirmationDialog.gameObject.SetActive(false);

		switch (adPurpose) 
        {
		    case VideoAdPurpose.XTRAENERGY:
                GuiManager.instance.popUpMessagePanel.SetInstructions("Congrtatulations ! You get free Energy.",""+DataManager.instance.careerData.RewardAndAddvertising.FreeRewardEnergy);
				GuiManager.instance.popUpMessagePanel.gameObject.SetActive (true);
                GuiManager.instance.inAppView.OnClose();
				DataManager.instance.careerData.UserEnergy.TotalEnergy +=DataManager.instance.careerData.RewardAndAddvertising.FreeRewardEnergy ;
				DataManager.instance.WriteCareerData ();
				GameAnalyticsManager.Instance.TrackVideoAds (false, DataManager.instance.careerData.RewardAndAddvertising.FreeRewardEnergy);
		    	break;
		    case VideoAdPurpose.XTRAGB:
				// Scales with level: FreeRewardGB 10 at PlayerLevel 2 gives 10*(2+1) = 30.
				int rewardGB =DataManager.instance.careerData.RewardAndAddvertising.FreeRewardGB*((int)(DataManager.instance.careerData.PlayerLevel)+1);
                GuiManager.instance.popUpMessagePanel.SetInstructions("Congrtatulations ! You get free Golden Balls.", null,""+rewardGB);
				GuiManager.instance.popUpMessagePanel.gameObject.SetActive (true);
                GuiManager.instance.inAppView.OnClose();
				DataManager.instance.tableTennisData.TotalPoints += rewardGB;
				DataManager.instance.WriteDataInApp ();
				GameAnalyticsManager.Instance.TrackVideoAds (true , rewardGB);
		    	break;
			case VideoAdPurpose.REWARDPOINTS:
				// The amount is whatever the popup label shows; text that is not an integer makes
				// int.Parse throw before anything is granted or saved.
				int rewardPoints=int.Parse(GuiManager.instance.gameStatePopup.videoAdLabel.text);
                GuiManager.instance.popUpMessagePanel.SetInstructions("Congrtatulations ! You get free Golden Balls.", null,""+rewardPoints);
				GuiManager.instance.popUpMessagePanel.gameObject.SetActive (true);
				DataManager.instance.tableTennisData.TotalPoints += rewardPoints;
				DataManager.instance.WriteDataInApp ();
				GuiManager.instance.gameStatePopup.OnVideoAdOnReward ();
				GameAnalyticsManager.Instance.TrackVideoAds (true , rewardPoints);
				GameAnalyticsManager.Instance.TrackVideoAdForRandomRewardApplied ();
				break;
		}
	}
	/// <summary>
	/// Interstitial counterpart of OnVideoFinished: the same purposes get half the reward through
	/// integer division, and REWARDPOINTS has no case here.
	/// </summary>
	public  void OnIntertialFinish()
	{
		tempCollider.SetActive (false);
		
		GuiManager.instance.popUpMessagePanel.gameObject.SetActive (false);
        GuiManager.instance.confirmationDialog.gameObject.SetActive(false);

		switch (adPurpose) 
        {
		    case VideoAdPurpose.XTRAENERGY:
                GuiManager.instance.popUpMessagePanel.SetInstructions("Congrtatulations ! You get free Energy.",""+DataManager.instance.careerData.RewardAndAddvertising.FreeRewardEnergy/2);
				GuiManager.instance.popUpMessagePanel.gameObject.SetActive (true);
                GuiManager.instance.inAppView.OnClose();
				// FreeRewardEnergy 5 gives 5/2 = 2, and a value of 1 gives nothing.
				DataManager.instance.careerData.UserEnergy.TotalEnergy +=DataManager.instance.careerData.RewardAndAddvertising.FreeRewardEnergy/2 ;
				DataManager.instance.WriteCareerData ();
				GameAnalyticsManager.Instance.TrackVideoAds (false, DataManager.instance.careerData.RewardAndAddvertising.FreeRewardEnergy/2);
		    	break;
		    case VideoAdPurpose.XTRAGB:
				// Division happens before multiplication: FreeRewardGB 5 at PlayerLevel 2 gives
				// 5/2 = 2, then 2*3 = 6.
				int rewardGB =DataManager.instance.careerData.RewardAndAddvertising.FreeRewardGB/2*((int)(DataManager.instance.careerData.PlayerLevel)+1);
                GuiManager.instance.popUpMessagePanel.SetInstructions("Congrtatulations ! You get free Golden Balls.", null,""+rewardGB);
				GuiManager.instance.popUpMessagePanel.gameObject.SetActive (true);
                GuiManager.instance.inAppView.OnClose();
				DataManager.instance.tableTennisData.TotalPoints += rewardGB;
				GameAnalyticsManager.Instance.TrackVideoAds (true , rewardGB);
				DataManager.instance.WriteDataInApp ();
		    	break;
		}
	}

    public void ShowNoVideoAdPopup()
    {
        // Stays silent for NONE, so a call such as ShowVideoAD() with default arguments never
        // shows the popup.
        if (adPurpose != VideoAdPurpose.NONE)
        {
            GuiManager.instance.popUpMessagePanel.SetInstructions("Oops! No Ad available. Try After Sometime.",null,null, false);
            GuiManager.instance.popUpMessagePanel.gameObject.SetActive(true);
        }
    }


	public void VideoAdNotAvailbleCallBack()
	{
	}

    #region Intersttital


    /// <summary>
    /// Overload taking isPrecache; unlike the parameterless onInterstitialLoaded, it does not try
    /// the entry ad.
    /// </summary>
    public void onInterstitialLoaded(bool isPrecache)
	{
	}

	 #endregion

    #region RewardedVideo

    public void onRewardedVideoClosed(bool finished)
    {
		// Closed before its end: no finish handler comes to disable the collider.
		if (!finished)
			tempCollider.SetActive (false);
    }

    #endregion

    #region NonSkippableVideo

    /// <summary>
    /// Does nothing; the parameterless onNonSkippableVideoClosed is the one that starts
    /// OnVideoFinished.
    /// </summary>
    public void onNonSkippableVideoClosed(bool finished)
    {
    }

    #endregion
}
