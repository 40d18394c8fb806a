using UnityEngine;

/// <summary>The Wi-Fi game's network log: the steps of hosting and joining go to the log.</summary>
public class NetworkViewManager : MonoBehaviour
{
    public static NetworkViewManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Log(string message)
    {
        Debug.Log("Network: " + message);
    }
}
