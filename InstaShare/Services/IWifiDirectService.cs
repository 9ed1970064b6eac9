/*
 * Wi-Fi Direct contract the shared code calls through Global.wifi, which MainActivity fills with
 * WifiDirectService. Seven events report Wi-Fi state, peers, connection, send and receive progress
 * and connect state. The methods discover peers, connect, disconnect, check the connection, start
 * sending or the HTTP listener, and return this device's name, MAC and IP and the group owner's
 * IP.
 */
using System;
using System.Threading.Tasks;
using InstaShare.Models;

namespace InstaShare.Services
{
    public interface IWifiDirectService
    {
        event EventHandler<PhoneDeviceEventArgs> WifiP2pStateChangedAction;
        event EventHandler<PhoneDeviceEventArgs> WifiP2pPeersChangedAction;
        event EventHandler<PhoneDeviceEventArgs> WifiP2pConnectSuccessAction;
        event EventHandler<PhoneDeviceEventArgs> WifiP2pConnectionChangedAction;
        event EventHandler<FileSendingEventArgs> FileSendingStatusChangedAction;
        event EventHandler<FileReceiverEventArgs> FileReceivingStatusChangedAction;
        event EventHandler<WifiDirectConnectStateEvent> wifiDirectConnectStateEvent;

        Task DiscoveringPeers();
        bool GetWifiStatus();
        void ConnectDevice(string DeviceName);
        void DisconnectGroup();
        void isConnected();
        void StartSending();
        void StartHttpListener();
        string getMyDeviceName();
        string getMacAddress();
        string getIPAddress();
        string getGroupOwnerIpAddress();
    }
}
