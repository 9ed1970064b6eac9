/*
 * Builds the list of Wi-Fi Direct devices from Global.connected_devices for the user to choose
 * from, with a message saying whether any are connected. Group-owner devices without an IP address
 * get one from the wifi helper before they are listed. A chosen device is recorded on Global.
 */
using System;
using System.Collections.ObjectModel;
using InstaShare.Models;
using InstaShare.Services;

namespace InstaShare.ViewModels
{
    public class SelectConnectedDeviceViewModel : BaseViewModel
    {
        Global v_global;
        string _deviceListMessage;
        public ObservableCollection<WifiDirectDevice> ConnectedDeviceList { get; }
        public string DeviceListMessage { get => _deviceListMessage;  set => SetProperty(ref _deviceListMessage, value); }

        public SelectConnectedDeviceViewModel()
        {
            v_global = Global.getInstance();

            // The message is chosen once, from the count at construction time.
            if( (v_global.connected_devices.Count) > 0 )
            {
                this.DeviceListMessage = "Please Select Device ";
            }
            else
            {
                this.DeviceListMessage = "No Device Connected";
            }
             

            this.ConnectedDeviceList = new ObservableCollection<WifiDirectDevice>();

            foreach (WifiDirectDevice device in v_global.connected_devices)
            {

                // For a group owner with a null or empty address, the group-owner IP is written
                // onto the device object itself, so it stays set in connected_devices.
                if ( string.IsNullOrEmpty(device.DeviceIpAddress) && device.isDeviceGroupOwner )
                {
                    device.DeviceIpAddress = v_global.wifi.getGroupOwnerIpAddress();
                }

                ConnectedDeviceList.Add(device);
            }

        }


        /// <summary>
        /// Ignores null; otherwise the same device becomes both the action target and the video
        /// streaming device on Global.
        /// </summary>
        async void OnDeviceSelected(WifiDirectDevice device)
        {
            if (device == null)
                return;

            v_global.SelectedDeviceForAction = device;

            v_global.selectedVideoStreamingDevice = device;
        }
    }
}
