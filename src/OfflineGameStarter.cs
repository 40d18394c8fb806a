using UnityEngine;
using System.Collections;
using TAG.LocalNetwork.Peer2Peer;

public class OfflineGameStarter : MonoBehaviour
{

	public static OfflineGameStarter Instance;

	void Awake ()
	{
		Instance = this;
	}

	void OnEnable ()
	{
		NetworkManager.onServerFound += NetworkManager_onServerFound;	
	}

	void OnDisable ()
	{
		NetworkManager.onServerFound -= NetworkManager_onServerFound;
	}

	IEnumerator FindingServerThread ()
	{
		// Servers are refreshed every 2 seconds until 15 is reached, which takes 8 rounds, about
		// 16 seconds in total.
		int waitTime = 2;
		int elapseTime = 0;
		int time = 15; 

		while (elapseTime < time) {
			GuiManager.instance.loaderPopup.ShowLoader (true, "Finding Server.....");
			NetworkManager.Instance.RefreshServers ();
			yield return new WaitForSeconds (waitTime);
			elapseTime += waitTime;
		}

		// Reached only if the coroutine was not stopped by a found server or by the cancel, so this
		// ends the search and reports that no game was found.
		NetworkManager.Instance.DisconnectFromNetwork ();
		GuiManager.instance.loaderPopup.HideLoader (false);
		GuiManager.instance.popUpMessagePanel.ShowMessageWithAction ("Sorry ! \n No Game Found.");
	}

	void NetworkManager_onServerFound (Server server)
	{
		// Only a server named after the current Wi-Fi SSID is accepted, the same name OnHostGame
		// gives its own server.
		if (server.name != WifiManager.SSID)
			return;

		// stop finding new server
		NetworkManager.Instance.isNewServerFound = false;

		Debug.Log ("Server Found " + server.name);
		// Stopping by name works only because the coroutine was started with the same string in
		// OnJoinGame.
		StopCoroutine ("FindingServerThread");
		GuiManager.instance.loaderPopup.ShowLoader (true, "Connecting To Server....");
		NetworkManager.Instance.ConnectToServer (server.address);
	}

	/*
	 	* Callback from the button, start the initialization
	 */
	public void OnHostGame ()
	{
		GuiManager.instance.loaderPopup.ShowLoaderWithCancel (true, "initializing game...", OnInitializeCancel);
		NetworkManager.Instance.InitializeServer (WifiManager.SSID);
	}
		
	public void OnInitializeCancel ()
	{
		Debug.Log ("OnInitializeCancel");
		NetworkManager.Instance.DisconnectFromNetwork ();
		WifiManager.Instance.OnCancelGame ();
	}

	/*
	 	* Callback from the button, start refresing server
	 */
	public void OnJoinGame ()
	{
		GuiManager.instance.loaderPopup.ShowLoaderWithCancel (true, "finding servers... ", OnFindingCancel);
		// Started by string name so that NetworkManager_onServerFound can stop it with
		// StopCoroutine.
		StartCoroutine ("FindingServerThread");
	}

	public void OnFindingCancel ()
	{
		Debug.Log ("OnFindingCancel");
		StopCoroutine ("FindingServerThread");
		NetworkManager.Instance.DisconnectFromNetwork ();
		WifiManager.Instance.OnCancelGame ();
	}

	/*
	 	* Callback when networkManager complete initializing
	 */
	void OnServerInitialized ()
	{
		NetworkViewManager.Instance.Log ("Game Initialized");
		GuiManager.instance.loaderPopup.ShowLoaderWithCancel (true, "waiting for other user to join...", OnInitializeCancel);
	}

	/*
	 	* Callback when the connection to server fails
	 */
	void OnFailedToConnect (NetworkConnectionError info)
	{
		GuiManager.instance.loaderPopup.HideLoader (false);

		// A full server is reported as a game already in progress rather than as a generic
		// connection error.
		if (info == NetworkConnectionError.TooManyConnectedPlayers)
			GuiManager.instance.popUpMessagePanel.ShowMessageWithAction ("Sorry, Game is running.");
		else
			GuiManager.instance.popUpMessagePanel.ShowMessageWithAction ("Could not connect to server: " + info);
	}

	/*
	 	* Callback when connection is succeded to server
	 */
	void OnConnectedToServer ()
	{
		Debug.Log ("NetworkManager_onConnectedToNetworkServer");
		GuiManager.instance.loaderPopup.HideLoader (false);
		GuiManager.instance.wifiListView.HideView ();

		// The client sends its name first on connecting; the host sends its own name when this
		// player connects.
		NetworkManager.Instance.SendMyName (GameManager.instance.currentSelectedProfile.UserProfileName);

		NetworkViewManager.Instance.Log ("Connected To Server");
		GuiManager.instance.connectionView.HideView ();
	}

	/*
	 	* Callback the NetworkManager stop initializing
	 	* and create a server (meaning another device connected)
	 */
	void OnPlayerConnected (NetworkPlayer player)
	{
		NetworkViewManager.Instance.Log ("Player Connected");
		GuiManager.instance.loaderPopup.HideLoader (true);

		NetworkManager.Instance.SendMyName (GameManager.instance.currentSelectedProfile.UserProfileName);

		// start game
		NetworkManager.Instance.InitGame ();

		GuiManager.instance.connectionView.HideView ();
	}
}
