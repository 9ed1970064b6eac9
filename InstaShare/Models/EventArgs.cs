/*
 * Event payloads that the platform services pass to the shared pages: device and connection flags,
 * send and receive progress, receiver state, errors with action choices, connect state, loaded
 * media and popup choices. All but MediaEventArgs are public fields that the raiser fills and any
 * handler can change.
 */
using System;
using System.Collections.Generic;

namespace InstaShare.Models
{
    public class PhoneDeviceEventArgs : EventArgs
    {
        public bool WiFiEnable;
        public bool ConnectSuccess;
        public bool isGroupOwner;
        public List<WifiDirectDevice> PhoneDevices;
    }

    public class FileSendingEventArgs : EventArgs
    {
        public bool isSending;
        public string file_name;
        public string fileSendingState;
        public int bytes_transferred;
        public float progressValue;
    }

    public class FileReceiverEventArgs : EventArgs
    {
        public bool isReceiving;
        public string file_name;
        public string fileReceivingState;
        public int bytes_transferred;
        public float progressValue;
    }

    public class ReceiverStateEventArgs : EventArgs
    {
        public string currentState;
        public string lastState;
        public bool FileInTransit;
        public bool isWarning;
    }

    public class ErrorEventArgs : EventArgs
    {
        public string errorTitle;
        public string errorMessage;
        public string[] errorActionOptions;
    }

    public class WifiDirectConnectStateEvent : EventArgs
    {
        public string connectState;
    }

    public class MediaEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor, so the reference cannot be swapped, though the asset's own
        /// properties stay settable.
        /// </summary>
        public MediaAsset Media { get; }

        public MediaEventArgs(MediaAsset media)
        {
            Media = media;
        }
    }

    public class SelectConnectedDeviceEventArgs : EventArgs
    {
        public string action;
        public WifiDirectDevice wifiDevice;
    }

    public class SelectedFilesPopupActionEventArgs : EventArgs
    {
        public string action;
        public int index;
        public string mediaType;
    }
}
