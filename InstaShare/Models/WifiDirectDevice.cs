/*
 * Plain peer data; PeersListener fills only the name and MAC address.
 */
namespace InstaShare.Models
{
    public class WifiDirectDevice
    {
        public string DeviceName { get; set; }
        public string DeviceMacAddress { get; set; }
        public string DeviceIpAddress { get; set; }
        public bool isDeviceGroupOwner { get; set; }
    }
}
