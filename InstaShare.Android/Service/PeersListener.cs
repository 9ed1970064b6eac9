/*
 * A peer-list callback. It replaces the static PhoneDevices list with the reported peers, and
 * copies each into a WifiDirectDevice holding only name and MAC. The list goes to the current
 * WifiDirectService, or is dropped when none is set.
 */
using System.Collections.Generic;
using Android.Net.Wifi.P2p;
using InstaShare.Droid.Model;
using InstaShare.Models;

namespace InstaShare.Droid.Service
{
    class PeersListener : Java.Lang.Object, WifiP2pManager.IPeerListListener
    {
        public void OnPeersAvailable(WifiP2pDeviceList peers)
        {
            WifiManager.PhoneDevices.Clear();
            WifiManager.PhoneDevices.AddRange(peers.DeviceList);
            List<WifiDirectDevice> devices = new List<WifiDirectDevice>();
            foreach (WifiP2pDevice device in WifiManager.PhoneDevices)
            {
                devices.Add(new WifiDirectDevice { DeviceName = device.DeviceName, DeviceMacAddress = device.DeviceAddress });
            }
            WifiDirectService.wifiDirectService?.RefreshPeersChanged(devices);
        }
    }
}
