/*
 * When a Wi-Fi P2P group has formed, stores the requested connection info in WifiManager.HostInfo
 * and tells WifiDirectService whether this device is the group owner (true) or a client (false);
 * otherwise it does nothing.
 */
using System;

using Android.Net.Wifi.P2p;
using InstaShare.Droid.Model;

namespace InstaShare.Droid.Service
{
    class ServerReceiveMessage : Java.Lang.Object, WifiP2pManager.IConnectionInfoListener
    {
        public void OnConnectionInfoAvailable(WifiP2pInfo info)
        {
            if (info.GroupFormed == true)
            {
                WifiManager.HostInfo = info;
                if (info.IsGroupOwner == true)
                {
                    WifiDirectService.wifiDirectService?.RefreshConnectionChanged(true);
                }
                else
                {
                    WifiDirectService.wifiDirectService?.RefreshConnectionChanged(false);
                }
            }
        }
    }
}
