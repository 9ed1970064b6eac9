// Stand-in for Mono.Android's Wi-Fi and Wi-Fi Direct radio: a plain device driven by the settings
// INSTASHARE_DEVICE (this phone, Name=MAC) and INSTASHARE_PEERS (Name=MAC@IP;... found by discovery;
// the one connected to owns the group, at that IP). Callbacks and broadcasts run on the calling thread.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Java.Net;

namespace Android.Net
{
    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected { get; }
        internal NetworkInfo(bool connected) { IsConnected = connected; }
    }
}

namespace Android.Net.Wifi
{
    public class WpsInfo : Java.Lang.Object
    {
        public const int Pbc = 0;
        public int Setup { get; set; }
    }

    public class WifiManager : Java.Lang.Object
    {
        internal static readonly WifiManager Device = new WifiManager();
        public bool IsWifiEnabled { get; private set; } = true;

        /// <summary>
        /// Android switches Wi-Fi asynchronously and refuses the call with false for apps targeting
        /// its newer versions. This stub switches at once, always returns true, drops any group and
        /// broadcasts the new state.
        /// </summary>
        public bool SetWifiEnabled(bool enabled)
        {
            if (enabled == IsWifiEnabled) return true;
            IsWifiEnabled = enabled;
            if (!enabled) P2p.WifiP2pManager.Leave(null);
            Context.Broadcast(P2p.WifiP2pManager.Sticky(P2p.WifiP2pManager.WifiP2pStateChangedAction));
            return true;
        }
    }
}

namespace Android.Net.Wifi.P2p
{
    public enum WifiP2pState { Disabled = 1, Enabled = 2 }
    public enum WifiP2pFailureReason { Error = 0, Busy = 2 }

    public class WifiP2pDevice : Java.Lang.Object
    {
        public string DeviceName { get; set; }
        public string DeviceAddress { get; set; }
    }

    public class WifiP2pDeviceList : Java.Lang.Object
    {
        public ICollection<WifiP2pDevice> DeviceList { get; internal set; }
    }

    public class WifiP2pConfig : Java.Lang.Object
    {
        public string DeviceAddress { get; set; }
        public WpsInfo Wps { get; set; } = new WpsInfo();
        public int GroupOwnerIntent { get; set; } = -1;
    }

    public class WifiP2pInfo : Java.Lang.Object
    {
        public bool GroupFormed { get; internal set; }
        public bool IsGroupOwner { get; internal set; }
        public InetAddress GroupOwnerAddress { get; internal set; }
    }

    public class WifiP2pGroup : Java.Lang.Object
    {
        public bool IsGroupOwner { get; internal set; }
    }

    public class WifiP2pManager : Java.Lang.Object
    {
        public const string WifiP2pStateChangedAction = "android.net.wifi.p2p.STATE_CHANGED",
            WifiP2pPeersChangedAction = "android.net.wifi.p2p.PEERS_CHANGED",
            NetworkStateChangedAction = "android.net.wifi.p2p.CONNECTION_STATE_CHANGE",
            WifiP2pThisDeviceChangedAction = "android.net.wifi.p2p.THIS_DEVICE_CHANGED",
            ExtraWifiState = "wifi_p2p_state", ExtraNetworkInfo = "networkInfo", ExtraWifiP2pDevice = "wifiP2pDevice";

        public class Channel : Java.Lang.Object { }
        public interface IActionListener { void OnSuccess(); void OnFailure([GeneratedEnum] WifiP2pFailureReason reason); }
        public interface IPeerListListener { void OnPeersAvailable(WifiP2pDeviceList peers); }
        public interface IConnectionInfoListener { void OnConnectionInfoAvailable(WifiP2pInfo info); }
        public interface IGroupInfoListener { void OnGroupInfoAvailable(WifiP2pGroup group); }
        public interface IChannelListener { void OnChannelDisconnected(); }

        record Peer(WifiP2pDevice Device, string Ip);

        internal static readonly WifiP2pManager Device = new WifiP2pManager();
        internal static readonly WifiP2pDevice ThisDevice = Parse(Phone.Setting("INSTASHARE_DEVICE", "InstaShare Phone=02:00:00:00:00:01"));
        static readonly Peer[] peers = Phone.Setting("INSTASHARE_PEERS", "")
            .Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
            .Select(p => new Peer(Parse(p[..p.LastIndexOf('@')]), p[(p.LastIndexOf('@') + 1)..].Trim())).ToArray();
        static Peer owner; // the group's owner while connected

        static WifiP2pDevice Parse(string nameAndMac) => new WifiP2pDevice
        {
            DeviceName = nameAndMac[..nameAndMac.LastIndexOf('=')].Trim(),
            DeviceAddress = nameAndMac[(nameAndMac.LastIndexOf('=') + 1)..].Trim().ToLowerInvariant()
        };

        // The current value of a sticky broadcast, or null.
        internal static Intent Sticky(string action) => action switch
        {
            WifiP2pStateChangedAction => new Intent(action).PutExtra(ExtraWifiState,
                (int)(Wifi.WifiManager.Device.IsWifiEnabled ? WifiP2pState.Enabled : WifiP2pState.Disabled)),
            WifiP2pThisDeviceChangedAction => new Intent(action).PutExtra(ExtraWifiP2pDevice, ThisDevice),
            _ => null
        };

        static void Connection(bool connected) =>
            Context.Broadcast(new Intent(NetworkStateChangedAction).PutExtra(ExtraNetworkInfo, new NetworkInfo(connected)));

        /// <summary>
        /// Ignores context, looper and listener; unlike Android, the listener is never told of a
        /// lost channel.
        /// </summary>
        public Channel Initialize(Context context, Looper looper, IChannelListener listener) => new Channel();

        /// <summary>
        /// Android discovery runs for a while and reports peers as they appear; here success and a
        /// peers broadcast come at once.
        /// </summary>
        public void DiscoverPeers(Channel channel, IActionListener listener)
        {
            if (!Wifi.WifiManager.Device.IsWifiEnabled) { listener?.OnFailure(WifiP2pFailureReason.Busy); return; }
            listener?.OnSuccess();
            Context.Broadcast(new Intent(WifiP2pPeersChangedAction));
        }

        public void RequestPeers(Channel channel, IPeerListListener listener) =>
            listener.OnPeersAvailable(new WifiP2pDeviceList { DeviceList = peers.Select(p => p.Device).ToList() });

        /// <summary>
        /// GroupOwnerIntent and Wps are ignored and the peer never has to accept: the peer owns the
        /// group at once. On Android the devices negotiate ownership.
        /// </summary>
        public void Connect(Channel channel, WifiP2pConfig config, IActionListener listener)
        {
            Peer peer = peers.FirstOrDefault(p => string.Equals(p.Device.DeviceAddress, config.DeviceAddress, StringComparison.OrdinalIgnoreCase));
            if (peer == null || !Wifi.WifiManager.Device.IsWifiEnabled) { listener?.OnFailure(WifiP2pFailureReason.Error); return; }
            owner = peer;
            listener?.OnSuccess();
            Connection(true);
        }

        public void RequestConnectionInfo(Channel channel, IConnectionInfoListener listener)
        {
            Peer groupOwner = owner;
            // IsGroupOwner is never set, so it is false here even where Android would report this
            // device as owner.
            listener.OnConnectionInfoAvailable(new WifiP2pInfo { GroupFormed = groupOwner != null, GroupOwnerAddress = groupOwner == null ? null : new InetAddress(groupOwner.Ip) });
        }

        public void RequestGroupInfo(Channel channel, IGroupInfoListener listener) =>
            listener.OnGroupInfoAvailable(owner == null ? null : new WifiP2pGroup());

        public void RemoveGroup(Channel channel, IActionListener listener) => Leave(listener);

        internal static void Leave(IActionListener listener)
        {
            if (owner == null) { listener?.OnFailure(WifiP2pFailureReason.Error); return; }
            owner = null;
            listener?.OnSuccess();
            Connection(false);
        }
    }
}
