/*
 * Implements IWifiDirectService on Android: it obtains location permission, switches Wi-Fi on,
 * discovers and connects Wi-Fi Direct peers, and raises events for state, peers, connection and
 * transfer progress. Platform objects live in the static WifiManager holder, and connection
 * bookkeeping lives in the Global singleton. The constructor publishes the instance statically so
 * that static callbacks can reach it. After a connection, it starts the network-info listener at
 * most once per two-minute window and, as a client, sends its own network info to the group owner.
 * Receiver and Sender run transfers on background tasks.
 */
using System;
using System.Collections.Generic;
using Android;
using Android.App;
using Android.Content;
using Android.Net.Wifi.P2p;
using Android.Widget;
using InstaShare.Models;
using InstaShare.Services;
using InstaShare.Droid.Model;
using System.Net;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Android.Net;
using Android.Runtime;
using Acr.UserDialogs;
using AndroidX.Core.App;
using AndroidX.Core.Content;

namespace InstaShare.Droid.Service
{
    internal sealed class WifiDirectService : IWifiDirectService
    {
        /// <summary>
        /// Last constructed instance; ConnectSuccess and DisconnectGroup go through it rather than
        /// through this.
        /// </summary>
        public static WifiDirectService wifiDirectService;

        /// <summary>
        /// Global singleton, fetched lazily on first use by the connection handlers.
        /// </summary>
        private Global v_global;

        /// <summary>
        /// Request code that ties a permission request to its result callback.
        /// </summary>
        public const int RequestFineLocation = 1364;

        /// <summary>
        /// Pending permission result shared between RequestPermissionAsync and
        /// OnRequestPermissionsResult. Each request replaces it, so a result completes only the
        /// newest caller's task.
        /// </summary>
        static TaskCompletionSource<bool> fineLocationPermissionTcs;

        /// <summary>
        /// Asks the system for fine location and change-Wi-Fi-state permissions under
        /// RequestFineLocation, first awaiting an alert when Android says a rationale should be
        /// shown. Because it is async void, the caller continues at the first await and never waits
        /// for the dialog; the outcome arrives only through OnRequestPermissionsResult.
        /// </summary>
        async void RequestLocationPermissions()
        {
            if (ActivityCompat.ShouldShowRequestPermissionRationale(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, Manifest.Permission.AccessFineLocation))
            {
                await UserDialogs.Instance.AlertAsync("Location Permission", "This action requires Location permission", "Ok");
                ActivityCompat.RequestPermissions(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, new string[] { Manifest.Permission.AccessFineLocation, Manifest.Permission.ChangeWifiState }, RequestFineLocation);
            }
            else
            {
                ActivityCompat.RequestPermissions(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, new string[] { Manifest.Permission.AccessFineLocation, Manifest.Permission.ChangeWifiState }, RequestFineLocation);
            }
        }

        /// <summary>
        /// Completes the pending task with true when PermissionUtil.VerifyPermissions accepts the
        /// grant results and with false otherwise, ignoring other request codes. It dereferences
        /// fineLocationPermissionTcs, so RequestPermissionAsync has to have run first.
        /// </summary>
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == RequestFineLocation)
            {
                if (PermissionUtil.VerifyPermissions(grantResults))
                {
                    fineLocationPermissionTcs.TrySetResult(true);
                    return;
                }
                fineLocationPermissionTcs.TrySetResult(false);
            }
        }

        /// <summary>
        /// Resolves at once with true when fine location is already granted. Otherwise the returned
        /// task stays pending until OnRequestPermissionsResult completes it.
        /// </summary>
        public async Task<bool> RequestPermissionAsync()
        {
            fineLocationPermissionTcs = new TaskCompletionSource<bool>();

            if (ContextCompat.CheckSelfPermission(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, Manifest.Permission.AccessFineLocation) != Android.Content.PM.Permission.Granted)
            {
                RequestLocationPermissions();
            }
            else
            {
                fineLocationPermissionTcs.TrySetResult(true);
            }

            return await fineLocationPermissionTcs.Task;
        }

        public event EventHandler<PhoneDeviceEventArgs> WifiP2pStateChangedAction;

        public event EventHandler<PhoneDeviceEventArgs> WifiP2pPeersChangedAction;

        public event EventHandler<PhoneDeviceEventArgs> WifiP2pConnectSuccessAction;

        public event EventHandler<PhoneDeviceEventArgs> WifiP2pConnectionChangedAction;

        public event EventHandler<FileSendingEventArgs> FileSendingStatusChangedAction;

        public event EventHandler<FileReceiverEventArgs> FileReceivingStatusChangedAction;

        public event EventHandler<Models.ErrorEventArgs> wifiDirectActionErrorevent;

        public event EventHandler<WifiDirectConnectStateEvent> wifiDirectConnectStateEvent;

        /// <summary>
        /// Receiver and Sender run their work on thread-pool tasks started by the methods below.
        /// </summary>
        Receiver wifiReceiver = new Receiver();
        Sender wifiSender = new Sender();

        /// <summary>
        /// Serializes RefreshConnectionChanged, so the check-then-stamp on the listener start time
        /// and on the info-sent time cannot interleave between two callbacks.
        /// </summary>
        object myNetInfoListenerLock = new object();

        public WifiDirectService()
        {
            wifiDirectService = this;
        }

        /// <summary>
        /// These Refresh methods turn platform callbacks into events; ?.Invoke makes them no-ops
        /// when nobody is subscribed.
        /// </summary>
        public void RefreshSendingProgressbar(FileSendingEventArgs e) 
        {
            FileSendingStatusChangedAction?.Invoke(this, e);
        }

        public void RefreshReceivingProgressbar(FileReceiverEventArgs e)
        {
            FileReceivingStatusChangedAction?.Invoke(this, e);
        }


        public void RefreshStateChanged(bool bEnable)
        {
            var e = new PhoneDeviceEventArgs();
            e.WiFiEnable = bEnable;
            WifiP2pStateChangedAction?.Invoke(this, e);
        }

        public void RefreshPeersChanged(List<WifiDirectDevice> devices)
        {
            var e = new PhoneDeviceEventArgs();
            e.PhoneDevices = devices;
            WifiP2pPeersChangedAction?.Invoke(this, e);
        }

        /// <summary>
        /// Does nothing unless permission is granted. It switches Wi-Fi on if needed and then
        /// starts peer discovery, and it also does nothing when WifiManager.manager is unset. The
        /// listener's callback is a no-op.
        /// </summary>
        public async Task DiscoveringPeers()
        {
            if (await RequestPermissionAsync())
            {
                if (!WifiManager.deviceWifiManager.IsWifiEnabled)
                {
                    WifiManager.deviceWifiManager.SetWifiEnabled(true);
                }

                WifiManager.manager?.DiscoverPeers(WifiManager.channel, new MyActionListner(Android.App.Application.Context, "Discovery Initiated", () => { return; }));
            }
        }

        /// <summary>
        /// Toggles Wi-Fi off and on through a freshly fetched system service rather than the stored
        /// deviceWifiManager, and reports true whether or not either call took effect.
        /// </summary>
        public bool RestartWifi()
        {
            Android.Net.Wifi.WifiManager WIFI = (Android.Net.Wifi.WifiManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.WifiService);
            WIFI.SetWifiEnabled(false);
            WIFI.SetWifiEnabled(true);

            return true;
        }

        public bool GetWifiStatus()
        {
            if (WifiManager.deviceWifiManager.IsWifiEnabled)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Matches by display name against the stored peer list, so every peer sharing that name
        /// gets a connect request and an unknown name does nothing. GroupOwnerIntent 0 is Android's
        /// lowest preference for becoming group owner, and the connection uses push-button WPS. The
        /// requested MAC and name are saved in Global because RefreshConnectionChanged later builds
        /// the connected-device entry from them.
        /// </summary>
        public void ConnectDevice(string DeviceName)
        {
            foreach (var device in WifiManager.PhoneDevices)
            {
                if (device.DeviceName == DeviceName)
                {
                    WifiP2pConfig config = new WifiP2pConfig();
                    config.DeviceAddress = device.DeviceAddress;
                    config.Wps.Setup = Android.Net.Wifi.WpsInfo.Pbc;
                    config.GroupOwnerIntent = 0;

                    var instance = Models.Global.getInstance();

                    instance.ConnectionRequestedMacAddress = device.DeviceAddress;
                    instance.ConnectionRequestedDeviceName = device.DeviceName;

                    WifiManager.manager.Connect(WifiManager.channel, config, new MyActionListner(Android.App.Application.Context, "discovery", ConnectSuccess));

                }
            }
        }

        /// <summary>
        /// Static so it can be handed to the listener as a callback; it needs wifiDirectService to
        /// have been set by the constructor.
        /// </summary>
        static void ConnectSuccess()
        {
            wifiDirectService.RefreshConnectSuccessChanged(true);
        }

        /// <summary>
        /// Marks Global as connected, stamps the connection time and raises
        /// WifiP2pConnectSuccessAction, then may start the network-info listener.
        /// </summary>
        public void RefreshConnectSuccessChanged(bool bEnable)
        {
            var e = new PhoneDeviceEventArgs();
            e.ConnectSuccess = bEnable;

            if (v_global == null)
            {
                v_global = Models.Global.getInstance();
            }

            v_global.isConnected = bEnable;

            v_global.ConnectedTimestamp = DateTime.Now;
            WifiP2pConnectSuccessAction.Invoke(this, e);

            // The listener starts only if it is not already running, at least two minutes have
            // passed since the previous start, and that start predates this connection. Example:
            // with a start at minute 0, a success at minute 1 gives 0+2 > 1, so nothing starts. A
            // success at minute 3 starts it and moves the start time to minute 3, which closes the
            // window for another two minutes.
            if (!v_global.isNetInfoListenerStarted)
            {
                if (v_global.NetworkInfoListenerStartTime.AddMinutes(2) < DateTime.Now)
                {
                    if (v_global.NetworkInfoListenerStartTime < v_global.ConnectedTimestamp)
                    {
                        // Runs on the thread pool so the callback thread is not blocked; the start
                        // time is stamped right after queuing, not when the listener is actually
                        // up.
                        Task.Run(() => { wifiReceiver.StartNetworkInfoListener(); });

                        v_global.NetworkInfoListenerStartTime = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Handles a connection-info change. Both roles stamp the connection time and apply the
        /// same two-minute listener gate as RefreshConnectSuccessChanged, but within this method
        /// only the owner role sets isConnected. A client also sends its network info to the group
        /// owner once per connection. The event is raised after the lock is released and always
        /// reports ConnectSuccess as true.
        /// </summary>
        public void RefreshConnectionChanged(bool isOwner)
        {
            lock (myNetInfoListenerLock)
            {
                if (v_global == null)
                {
                    v_global = Models.Global.getInstance();
                }
                v_global.isOwner = isOwner;

                if (isOwner)
                {
                    v_global.isConnected = true;

                    v_global.ConnectedTimestamp = DateTime.Now;

                    if (!v_global.isNetInfoListenerStarted)
                    {
                        if (v_global.NetworkInfoListenerStartTime.AddMinutes(2) < DateTime.Now)
                        {
                            if (v_global.NetworkInfoListenerStartTime < v_global.ConnectedTimestamp)
                            {
                                Task.Run(() => { wifiReceiver.StartNetworkInfoListener(); });

                                v_global.NetworkInfoListenerStartTime = DateTime.Now;
                            }
                        }
                    }
                }
                else
                {
                    v_global.ConnectedTimestamp = DateTime.Now;

                    if (!v_global.isNetInfoListenerStarted)
                    {
                        if (v_global.NetworkInfoListenerStartTime.AddMinutes(2) < DateTime.Now)
                        {
                            if (v_global.NetworkInfoListenerStartTime < v_global.ConnectedTimestamp)
                            {
                                Task.Run(() => { wifiReceiver.StartNetworkInfoListener(); });

                                v_global.NetworkInfoListenerStartTime = DateTime.Now;
                            }
                        }
                    }

                    //20230705 연결 되었을때 내 정보 전송
                    if (v_global.NetworkInfoSentTimestamp < v_global.ConnectedTimestamp)
                    {
                        // Sending happens only when NetworkInfoSentTimestamp predates
                        // ConnectedTimestamp, meaning nothing has been sent for this connection
                        // yet. The owner address comes from the last WifiP2pInfo; when it is
                        // missing, nothing is sent and the check runs again on the next change.
                        string owner_address = WifiManager.HostInfo?.GroupOwnerAddress?.HostAddress;

                        if (string.IsNullOrEmpty(owner_address) == false)
                        {
                            // With no device recorded yet, one is seeded from the name and MAC
                            // saved by ConnectDevice, paired with the group owner's IP.
                            if (v_global.connected_devices.Count == 0)
                            {
                                WifiDirectDevice wifiDirectDevice = new WifiDirectDevice();
                                wifiDirectDevice.DeviceName = v_global.ConnectionRequestedDeviceName;
                                wifiDirectDevice.DeviceMacAddress = v_global.ConnectionRequestedMacAddress;
                                wifiDirectDevice.DeviceIpAddress = owner_address;

                                v_global.connected_devices.Add(wifiDirectDevice);
                            }

                            Task.Run(() => { wifiSender.StartNetworkInfoSender(owner_address); });
                            // Stamped right after queuing the send, so a second change during the
                            // same connection does not send again, whatever the outcome of the
                            // first send.
                            v_global.NetworkInfoSentTimestamp = DateTime.Now;
                        }
                    }
                }
            }

            var e = new PhoneDeviceEventArgs();
            e.isGroupOwner = isOwner;
            e.ConnectSuccess = true;
            WifiP2pConnectionChangedAction.Invoke(this, e);
        }

        /// <summary>
        /// Requires HostInfo with a group owner address; it reads both without null checks.
        /// </summary>
        public string getGroupOwnerIpAddress() 
        {
            return WifiManager.HostInfo.GroupOwnerAddress.HostAddress;
        }

        /// <summary>
        /// Does nothing when manager or channel is unset. Otherwise it requests group info with the
        /// listener tagged 'Disconnect' and raises the Disconnected state event at once, without
        /// waiting for that asynchronous reply, through the static instance's event.
        /// </summary>
        public void DisconnectGroup()
        {
            if (WifiManager.manager != null && WifiManager.channel != null)
            {
                WifiManager.manager.RequestGroupInfo(WifiManager.channel, new MyGroupInfoListener("Disconnect"));
                WifiDirectConnectStateEvent wifiDirectConnectStateEvent = new WifiDirectConnectStateEvent();
                wifiDirectConnectStateEvent.connectState = "Disconnected";

                wifiDirectService.wifiDirectConnectStateEvent?.Invoke(this, wifiDirectConnectStateEvent);
            }
        }

        /// <summary>
        /// Returns nothing; any answer comes back through MyGroupInfoListener tagged 'isConnected'.
        /// </summary>
        public void isConnected()
        {
            if (WifiManager.manager != null && WifiManager.channel != null)
            {
                WifiManager.manager.RequestGroupInfo(WifiManager.channel, new MyGroupInfoListener("isConnected"));
            }
        }

        /// <summary>
        /// Fire-and-forget: the task is not kept, so exceptions inside StartFileReceiver are not
        /// observed here.
        /// </summary>
        public void StartListener()
        {
            Task.Run(() => { wifiReceiver.StartFileReceiver(); });
        }

        /// <summary>
        /// Same fire-and-forget pattern for the sender.
        /// </summary>
        public void StartSending()
        {
            Task.Run(() => { wifiSender.StartFileSender(); });
        }
        public void StartHttpListener()
        {

        }

        public string getMyDeviceName()
        {
            return "";
        }

        /// <summary>
        /// Looks for the interface named wlan0 and formats its hardware address with BitConverter,
        /// giving uppercase hex pairs joined by hyphens, such as AA-BB-CC-DD-EE-FF. A null hardware
        /// address yields an empty string, while a missing wlan0 or a Java exception yields the
        /// fixed colon-separated fallback.
        /// </summary>
        public string getMacAddress()
        {
            try
            {
                var interfaces = Java.Util.Collections.List(Java.Net.NetworkInterface.NetworkInterfaces);
                foreach (Java.Net.NetworkInterface intf in interfaces)
                {
                    if (intf.Name == "wlan0")
                    {
                        var mac = intf.GetHardwareAddress();
                        if (mac == null) return "";

                        return BitConverter.ToString(mac);
                    }
                }
            }
            catch (Java.Lang.Exception ignored)
            {

            }
            return "02:00:00:00:00:00";
        }

        /// <summary>
        /// Resolves this host's own name through DNS and returns the first address in resolver
        /// order, which may be IPv4 or IPv6. Null is returned only when the array or its first
        /// entry is null.
        /// </summary>
        public string getIPAddress()
        {
            IPAddress[] host;

            host = Dns.GetHostAddresses(Dns.GetHostName());
            if (host != null && host[0] != null)
            {
                return host[0].ToString();
            }

            return null;

        }
    }
}
