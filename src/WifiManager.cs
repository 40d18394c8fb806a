using UnityEngine;
using System.Collections;

public class WifiManager : MonoBehaviour 
{
	public static WifiManager Instance;
	public const string WANTED_SSID = "PB"; //PB-NAME-BETID

	public static AndroidJavaObject wifiPlugin;

	void Awake()
	{
		Instance = this;

		WifiListView.joinWifi += OnJoinSpecificWifi;
	}

	void OnDestroy()
	{
		WifiListView.joinWifi -= OnJoinSpecificWifi;
	}

	void Start()
	{
		#if UNITY_ANDROID
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activityObject = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		wifiPlugin = new AndroidJavaObject("com.tag.jaywifidemo.WifiAndroidPlugin", activityObject);
		#endif
	}

	// ------------------------------------------------------
	// Interface 
	// ------------------------------------------------------

	public static string SSID = string.Empty;

	public void OnCreateHotSpot()
	{
		OnCreateHotSpotAndroid ();
	}

	public void OnJoinHotSpot()
	{
		OnJoinHotSpotAndroid ();
	}

	// ------------------------------------------------------
	// Platform Specific 
	// ------------------------------------------------------

	void OnCreateHotSpotAndroid ()
	{
		if (HasRequiredPermissionForCreateHotspot ()) {
			StopAllThread ();

			StartCoroutine (DoCreateHotspot ());
		}
	}

	IEnumerator DoCreateHotspot()
	{
		GuiManager.instance.loaderPopup.ShowLoader(true, "Creating Hotspot Please wait..");
		yield return new WaitForSeconds (.5f);

		//Please don't remove these line. 
		//Because there may be a problem to turn on hotspot directly if there is already a hotspot or wifi is already enabled in the device
		if (wifiPlugin.CallStatic<bool> ("IsWifiEnabled")) {
			wifiPlugin.CallStatic<bool> ("WifiChangeState", false);
			yield return new WaitForSeconds (1);
		}
		if (wifiPlugin.CallStatic<bool> ("isHotSpotOn")) {
			wifiPlugin.CallStatic<int> ("ChangeHotSpotState", false, string.Empty);
			yield return new WaitForSeconds (1);
		}

		SSID = SSIDTemplate.GenerateSSID (GameManager.instance.currentSelectedProfile.UserProfileName, GuiManager.instance.betView.selectedBetIndex);
		if (wifiPlugin.CallStatic<int> ("ChangeHotSpotState", true, SSID) == 1) {
			Debug.Log ("HotSpot created and ready to execute..");
			yield return new WaitForSeconds (0.25f);
			float waitTime = 4;
			while(!wifiPlugin.CallStatic<bool>("isHotSpotOn") && waitTime > 0) {
				waitTime -= 0.25f;
				Debug.Log("android n waiting");
				yield return new WaitForSeconds (0.25f);
			}

			if (wifiPlugin.CallStatic<bool>("isHotSpotOn"))
			{
				OfflineGameStarter.Instance.OnHostGame();
			}
			else
			{
				GuiManager.instance.loaderPopup.HideLoader(false);
				GuiManager.instance.popUpMessagePanel.ShowMessageWithAction("Please start hotspot", null);
			}
		} else {
			GuiManager.instance.loaderPopup.HideLoader(false);
			GuiManager.instance.popUpMessagePanel.ShowMessageWithAction("Error starting hotspot. Please try again", null);
		}
	}

	void OnJoinHotSpotAndroid ()
	{
		if (HasRequiredPermissionForJoinHotspot())
		{
			StopAllThread ();
			StartCoroutine (DoJoinHotSpot ());
		}
	}

	IEnumerator DoJoinHotSpot()
	{
		GuiManager.instance.loaderPopup.ShowLoader(true, "Starting wifi Please wait..");

		yield return new WaitForSeconds (.5f);

		//Please don't remove these line. 
		//Because there may be a problem to turn on hotspot directly if there is already a hotspot or wifi is already enabled in the device
		if (wifiPlugin.CallStatic<bool> ("isHotSpotOn")) {
			wifiPlugin.CallStatic<int> ("ChangeHotSpotState", false, string.Empty);
			yield return new WaitForSeconds (1);
		}

		if(!wifiPlugin.CallStatic<bool>("IsWifiEnabled"))
		{
			wifiPlugin.CallStatic<bool>("WifiChangeState", true);
			yield return new WaitForSeconds(1);
		}

		GuiManager.instance.loaderPopup.HideLoader(false);
		GuiManager.instance.wifiListView.ShowView();

		while(true)
		{
			wifiPlugin.CallStatic<int>("ScanWifi");
			yield return new WaitForSeconds(2);
		}
	}

	// ------------------------------------------------------
	// Hot Spot Specific
	// ------------------------------------------------------

	public bool HasRequiredPermissionForCreateHotspot ()
	{
		bool hasPermission = wifiPlugin.CallStatic<bool> ("HasRequiredPermissionForCreateHotspot");
		if (!hasPermission) {
			GuiManager.instance.confirmationDialog.ShowConfirmation("Please, Allow Table Tennis 3D to write settings.", OnAllowWriteSettings, null, false);
		}

		return hasPermission;
	}

	void OnAllowWriteSettings()
	{
		wifiPlugin.CallStatic("OpenActivityForWriteSettings");
	}

	public bool HasRequiredPermissionForJoinHotspot ()
	{
		int checkResult = wifiPlugin.CallStatic<int> ("HasRequiredPermissionForJoinHotspot");
		if (checkResult == -1) {
			return false;

		}
		else if (checkResult == -2)
		{
			GuiManager.instance.confirmationDialog.ShowConfirmation("Please, Enable GPS to find games.", OnEnableGPS, null, false);
			return false;
		}
		return true;
	}

	void OnEnableGPS()
	{
		wifiPlugin.CallStatic("TurnGPSOn");
	}

	void StopAllThread()
	{
		StopAllCoroutines ();
	}

	public void OnCancelGame()
	{
		StopAllThread();
		ResetWifiHotspot();
		GuiManager.instance.wifiListView.HideView ();
		GuiManager.instance.loaderPopup.HideLoader (false);
	}

	public void ResetWifiHotspot()
	{
		StartCoroutine(DoResetWifiHotspot());
	}

	IEnumerator DoResetWifiHotspot ()
	{
		if(wifiPlugin.CallStatic<bool>("isHotSpotOn"))
		{
			wifiPlugin.CallStatic<int>("ChangeHotSpotState", false, string.Empty);
			yield return new WaitForSeconds(1);
		}
		
		if(wifiPlugin.CallStatic<bool>("IsWifiEnabled"))
		{
			wifiPlugin.CallStatic<bool>("WifiChangeState", false);
			yield return new WaitForSeconds(1);
		}
		
		wifiPlugin.CallStatic<bool>("WifiChangeState", true);
	}

	// ------------------------------------------------------
	// Join Specific Hot Spot
	// ------------------------------------------------------
	
	void OnJoinSpecificWifi(string ssid)
	{
		StopAllThread();
		
		StartCoroutine(DoJoinSpecificWifi(ssid));
	}
	
	IEnumerator DoJoinSpecificWifi(string ssid)
	{
		GuiManager.instance.loaderPopup.ShowLoader(true, "Joining Hotspot Please wait..");

		wifiPlugin.CallStatic("ConnectToHotspot", ssid);
		yield return new WaitForSeconds(2);
		
		bool isConnected = false;
		float timeToGive = 5;
		float waitTime = 0.5f;
		float currentTime = 0;
		while (!isConnected && currentTime < timeToGive)
		{
			isConnected = wifiPlugin.CallStatic<bool> ("IsConnectToHotspot", ssid);
			currentTime += waitTime;
			yield return new WaitForSeconds (waitTime);
		}
		
		if (isConnected) 
		{
			SSID = ssid;
			SSIDTemplate template = SSIDTemplate.GetSSIDTemplate (SSID);
			MultiplayerManager.Instance.sceneID = GuiManager.instance.betView.betItems [template.betId].sceneID;
			MultiplayerManager.Instance.betAmount = GuiManager.instance.betView.betItems [template.betId].price;
			OfflineGameStarter.Instance.OnJoinGame ();
			Debug.Log ("JoinSpecificWifi Success");
		} 
		else 
		{
			GuiManager.instance.loaderPopup.HideLoader(false);
			GuiManager.instance.popUpMessagePanel.ShowMessageWithAction ("Failed to connect to hot spot!", null);
			Debug.Log ("JoinSpecificWifi Fail");
		}
	}
}
