// Stand-in for Mono.Android's Java bindings: Java.Lang.Object and Exception, Java.IO.File, and
// Java.Net's interfaces, whose wlan0 carries this phone's MAC (INSTASHARE_DEVICE).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Java.Lang
{
    public class Object { }
    public class Exception : System.Exception { }
}

namespace Java.IO
{
    public class File : Lang.Object
    {
        public string AbsolutePath { get; }
        public File(string path) { AbsolutePath = System.IO.Path.TrimEndingDirectorySeparator(System.IO.Path.GetFullPath(path)); }
    }
}

namespace Java.Net
{
    public class NetworkInterface : Lang.Object
    {
        public string Name { get; } = "wlan0";
        /// <summary>
        /// Only one interface, wlan0, is listed here, whereas Java lists every interface of the
        /// device.
        /// </summary>
        public static IEnumerable<NetworkInterface> NetworkInterfaces => new[] { new NetworkInterface() };
        public byte[] GetHardwareAddress() =>
            Android.Net.Wifi.P2p.WifiP2pManager.ThisDevice.DeviceAddress.Split(':').Select(b => Convert.ToByte(b, 16)).ToArray();
    }

    public class InetAddress : Lang.Object
    {
        public string HostAddress { get; }
        internal InetAddress(string address) { HostAddress = address; }
    }
}

namespace Java.Util
{
    public static class Collections
    {
        public static List<T> List<T>(IEnumerable<T> items) => new List<T>(items);
    }
}
