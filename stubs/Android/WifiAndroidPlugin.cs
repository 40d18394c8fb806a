// Stand-in for the phone's Wi-Fi plugin (the Java class com.tag.jaywifidemo.WifiAndroidPlugin that
// WifiManager reaches through AndroidJavaObject): permissions are granted, the Wi-Fi and the hotspot
// are in the states they are told. A hotspot turned on is a file naming it in the folder where the
// games on this machine meet (LocalArea: the TABLETENNIS_LAN setting), so a scan or a connection
// sees the hotspots that the games on this machine created. A scan's result (the names, one a line)
// goes back to the game's Wi-Fi list through UnitySendMessage, as the plugin reports it.
using System;
using System.IO;
using System.Linq;
using com.unity3d.player;

namespace com.tag.jaywifidemo
{
    public class WifiAndroidPlugin
    {
        static bool wifiEnabled = true;
        static string hotspotFile, connectedTo;

        // the hotspot goes down with the device
        static WifiAndroidPlugin() { AppDomain.CurrentDomain.ProcessExit += (sender, e) => ChangeHotSpotState(false, null); }

        public WifiAndroidPlugin(Activity activity) { }

        public static bool HasRequiredPermissionForCreateHotspot() { return true; }
        /// <summary>0: allowed (-1 is no permission, -2 the GPS off).</summary>
        public static int HasRequiredPermissionForJoinHotspot() { return 0; }
        public static void OpenActivityForWriteSettings() { }
        public static void TurnGPSOn() { }

        public static bool IsWifiEnabled() { return wifiEnabled; }

        public static bool WifiChangeState(bool enable)
        {
            wifiEnabled = enable;
            if (!enable) connectedTo = null;
            return true;
        }

        public static bool isHotSpotOn() { return hotspotFile != null; }

        /// <summary>Turns the hotspot on under that name, or off; 1 when done.</summary>
        public static int ChangeHotSpotState(bool on, string ssid)
        {
            if (hotspotFile != null) File.Delete(hotspotFile);
            hotspotFile = null;
            if (on)
            {
                hotspotFile = Path.Combine(LocalArea.Folder, Guid.NewGuid().ToString("N") + ".hotspot");
                File.WriteAllText(hotspotFile, ssid);
            }
            return 1;
        }

        public static int ScanWifi()
        {
            if (!wifiEnabled) return 0;
            UnityPlayer.UnitySendMessage("WifiListView", "OnWifiScanned", string.Join("\n", Hotspots()));
            return 1;
        }

        public static void ConnectToHotspot(string ssid)
        {
            if (wifiEnabled && Hotspots().Contains(ssid)) connectedTo = ssid;
        }

        public static bool IsConnectToHotspot(string ssid) { return connectedTo == ssid && Hotspots().Contains(ssid); }

        static string[] Hotspots()
        {
            return Directory.GetFiles(LocalArea.Folder, "*.hotspot").Where(f => f != hotspotFile).Select(File.ReadAllText).ToArray();
        }
    }

    /// <summary>Where the games on this machine meet: the TABLETENNIS_LAN setting, else a folder in the temporary folder.</summary>
    internal static class LocalArea
    {
        internal static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("TABLETENNIS_LAN");
                if (string.IsNullOrEmpty(folder)) folder = Path.Combine(Path.GetTempPath(), "tabletennis-lan");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }
}
