/*
 * Holds one shared object, reached only through getInstance. MainActivity fills its service fields
 * at start-up. MyGroupInfoListener writes isConnected and isOwner, and HttpProcessor reads
 * files_list to find the file a request names by index. Every other field is a plain public value
 * that any page or service can read or overwrite; the collections start empty, never null.
 */
using System;
using System.Collections.Generic;
using InstaShare.Services;
using InstaShare.Views;

namespace InstaShare.Models
{
    /**
     * Global holds the state that the pages, view models and the Android services share,
     * and the services that the Android head hands in.
     */
    public class Global
    {
        private static Global instance;

        public IWifiDirectService wifi;
        public IWifiReceiver wifiReceiver;
        public IWifiSender wifiSender;
        public IStorageService storageService;
        public IMediaService mediaService;
        public IHttpService httpServer;
        public IHttpClientService httpClientService;

        public SelectedItemsPopupPage selectedItemPopupPage;
        public SelectConnectedDevice selectConnectedDevicePopupPage;

        public bool isConnected;
        public bool isOwner;
        public bool isListenerStarted;
        public bool isNetInfoListenerStarted;
        public bool isWifiDirectTestPopupOpen;

        public string MyDeviceName;
        public string MyMacAddress;
        public string MyIpAddress;
        public string ConnectionRequestedDeviceName;
        public string ConnectionRequestedMacAddress;

        public List<WifiDirectDevice> connected_devices = new List<WifiDirectDevice>();
        public List<WifiDirectDevice> scanned_devices = new List<WifiDirectDevice>();
        public WifiDirectDevice SelectedDeviceForAction;
        public WifiDirectDevice selectedVideoStreamingDevice;
        public WifiDirectDevice selectedFileReceiverDevice;

        public Dictionary<string, MediaAsset> SelectedMediaDict = new Dictionary<string, MediaAsset>();
        /// <summary>
        /// HttpProcessor picks entries by the number at the end of a request URL, so an entry's
        /// position decides which file a URL serves.
        /// </summary>
        public List<string> files_list = new List<string>();
        public string file_to_stream;
        public int currentMediaIndex;

        public string Target_file_path;
        public string internal_storage_path;
        public string sd_card_path;
        public List<string> mount_points = new List<string>();

        public DateTime ConnectedTimestamp;
        public DateTime NetworkInfoListenerStartTime;
        public DateTime NetworkInfoSentTimestamp;
        public DateTime NetInfoBroadcastTimestamp;
        public DateTime ConnectedDeviceListUpdatedTimestamp;

        private static readonly string[] streamExtensions = { ".mp4", ".avi", ".aov", ".mpeg" };

        /// <summary>
        /// Created lazily on the first call; every later call returns that same object.
        /// </summary>
        public static Global getInstance()
        {
            if (instance == null)
            {
                instance = new Global();
            }
            return instance;
        }

        public static bool IsValidExtension(string extension)
        {
            // Matching ignores case: ".MP4" gives true and ".mkv" false. A null extension matches
            // nothing and gives false.
            return Array.IndexOf(streamExtensions, extension?.ToLowerInvariant()) >= 0;
        }
    }
}
