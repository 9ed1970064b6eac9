/*
 * Handles Wi-Fi P2P system broadcasts and routes each action. Wi-Fi P2P state changes go to
 * WifiDirectService.RefreshStateChanged, and peer-list changes trigger RequestPeers with a
 * PeersListener. A new connection triggers RequestConnectionInfo with ServerReceiveMessage.
 * Changes to this device's details are cached in Global, where Sender reads MyDeviceName and
 * MyMacAddress. The manager and channel given to the constructor are used for every request.
 */
using Android.Content;
using Android.Net.Wifi.P2p;
using Android.Net;

using InstaShare.Droid.Service;
using InstaShare.Models;

using WifiDirectService = InstaShare.Droid.Service.WifiDirectService;
using Global= InstaShare.Models.Global;
namespace InstaShare.Droid.Service
{

    public class WiFiDirectBroadcastReceiver : BroadcastReceiver
    {
        private readonly WifiP2pManager _manager;
        private readonly WifiP2pManager.Channel _channel;
        private readonly MainActivity _activity;

        public WiFiDirectBroadcastReceiver(WifiP2pManager manager, WifiP2pManager.Channel channel,
            MainActivity activity)
        {
            _manager = manager;
            _channel = channel;
            _activity = activity;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            string action = intent.Action;

            // Check to see if Wi-Fi is enabled and notify appropriate activity

            if (WifiP2pManager.WifiP2pStateChangedAction.Equals(action))
            {
                // -1 is returned when the extra is absent; like any value other than Enabled, it
                // is reported as disabled.
                int state = intent.GetIntExtra(WifiP2pManager.ExtraWifiState, -1);

                if (state == (int)WifiP2pState.Enabled)
                {
                    WifiDirectService.wifiDirectService?.RefreshStateChanged(true);
                }
                else
                {
                    WifiDirectService.wifiDirectService?.RefreshStateChanged(false);
                }
            }

            // Call WifiP2pManager.requestPeers() to get a list of current peers

            else if (WifiP2pManager.WifiP2pPeersChangedAction.Equals(action))
            {
                if (_manager != null)
                {
                    try
                    {
                        // Any exception from the request is swallowed; its message is kept only in
                        // a local variable.
                        _manager.RequestPeers(_channel, new PeersListener());
                    }
                    catch(System.Exception ex)
                    {
                        string msg = ex.Message;
                    }
                }
            }

            // Respond to new connection or disconnections

            else if (WifiP2pManager.NetworkStateChangedAction.Equals(action))
            {
                if (_manager == null)
                {
                    return;
                }

                NetworkInfo networkInfo = (NetworkInfo)intent.GetParcelableExtra(WifiP2pManager.ExtraNetworkInfo);

                // Only connections trigger work here; a disconnection sends no notification from
                // this receiver.
                if (networkInfo.IsConnected)
                {
                    _manager.RequestConnectionInfo(_channel, new ServerReceiveMessage());
                }
            }

            // Respond to this device's wifi state changing

            else if (WifiP2pManager.WifiP2pThisDeviceChangedAction.Equals(action))
            {
                WifiP2pDevice device = (WifiP2pDevice)intent.GetParcelableExtra(WifiP2pManager.ExtraWifiP2pDevice);
                Global v_global= Global.getInstance();
                // Caching these lets Sender skip the wifi getters when it builds its own-identity
                // message.
                v_global.MyDeviceName = device.DeviceName;
                v_global.MyMacAddress = device.DeviceAddress;
            }
        }
    }
}
