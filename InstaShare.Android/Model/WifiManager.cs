/*
 * Process-wide static Wi-Fi Direct state: the P2P manager and channel, the broadcast receiver, the
 * device Wi-Fi manager, the latest connection info and the discovered peers, shared by the service
 * layer.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Net.Wifi;
using Android.Net.Wifi.P2p;
using Java.Util;

namespace InstaShare.Droid.Model
{
    public class WifiManager
    {
        public static WifiP2pManager manager { get; set; }

        public static WifiP2pManager.Channel channel { get; set; }

        public static BroadcastReceiver receiver { get; set; }

        public static Android.Net.Wifi.WifiManager deviceWifiManager { get; set; }

        public static WifiP2pInfo HostInfo { get; set; }

        public static List<WifiP2pDevice> PhoneDevices = new List<WifiP2pDevice>();
    }
}
