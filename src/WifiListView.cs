using Tag.TT.UI;
using UnityEngine;

/// <summary>
/// The games found nearby: a WifiListItem row for each game hotspot among the networks the Wi-Fi scan
/// reports. A row's connect raises joinWifi, which WifiManager answers by joining that hotspot.
/// </summary>
public class WifiListView : BaseView
{
    public delegate void JoinWifi(string ssid);
    public static event JoinWifi joinWifi;

    public Transform content;
    public WifiListItem prefabItem;

    public static void RaiseOnJoinWIFI(string ssid)
    {
        if (joinWifi != null)
            joinWifi(ssid);
    }

    /// <summary>The Wi-Fi plugin's scan result (UnitySendMessage): the networks' names, one a line.</summary>
    void OnWifiScanned(string ssids)
    {
        foreach (Transform row in content)
            Destroy(row.gameObject);
        foreach (string ssid in ssids.Split('\n'))
        {
            SSIDTemplate template = SSIDTemplate.GetSSIDTemplate(ssid);
            if (template != null)
                Instantiate(prefabItem, content).SetInfo(template);
        }
    }
}
