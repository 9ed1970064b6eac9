/*
 * Backs a Wi-Fi Direct test screen with a bindable list of discovered peers, a state label and
 * flags for an enable-Wi-Fi button and a connect-error label. The constructor subscribes to events
 * on the shared Global wifi object, so peer, state and connection updates arrive as callbacks that
 * rewrite these properties. The FindPeers command clears the list and then asks the wifi object to
 * discover peers, and the results arrive separately through OnPeersChanged. Tapping a device asks
 * the wifi object to connect by name, and the connection callbacks record the outcome on the
 * Global singleton and close an open test popup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Threading.Tasks;
using InstaShare.Models;

namespace InstaShare.ViewModels
{
    public class WifiDirectTestViewModel : BaseViewModel
    {
        private string _stateText;
        private List<string> _deviceList;
        private bool _isEnableWifiBtnVisible;
        private bool _isVisibleConnectErrorLable;

        /// <summary>
        /// Singleton from Global.getInstance(); its wifi object and scanned_devices list are shared
        /// beyond this view model.
        /// </summary>
        private Global v_global;

        public Command ChangeWifiStatus { get; }
        public Command FindPeers { get; }
        public Command<WifiDirectDevice> DeviceTapped { get; }

        public ObservableCollection<WifiDirectDevice> WifiDirectDeviceList { get; }

        public string StateText
        {
            get => _stateText;
            set => SetProperty(ref _stateText, value);
        }

        public List<string> deviceList
        {
            get => _deviceList;
            set => SetProperty(ref _deviceList, value);
        }

        public bool isEnableWifiBtnVisible
        {
            get => _isEnableWifiBtnVisible;
            set => SetProperty(ref _isEnableWifiBtnVisible, value);
        }

        public bool isVisibleConnectErrorLable
        {
            get => _isVisibleConnectErrorLable;
            set => SetProperty(ref _isVisibleConnectErrorLable, value);
        }
        /// <summary>
        /// StateText starts as "Connected" until OnStateChanged reports otherwise, while the enable
        /// button starts visible only when GetWifiStatus returns false.
        /// </summary>
        public WifiDirectTestViewModel()
        {
           
            StateText = "Connected";
            ChangeWifiStatus = new Command(async () => await ExecuteChangeWifiStatus());
            FindPeers = new Command(async () => await ExecuteFindPeers());
            DeviceTapped = new Command<WifiDirectDevice>(OnDeviceSelected);
            isVisibleConnectErrorLable = false;

            WifiDirectDeviceList = new ObservableCollection<WifiDirectDevice>();

            v_global = Global.getInstance();

            v_global.wifi.WifiP2pPeersChangedAction += OnPeersChanged;
            v_global.wifi.WifiP2pStateChangedAction += OnStateChanged;

            v_global.wifi.WifiP2pConnectSuccessAction += OnConnectSuccessChanged;
            v_global.wifi.WifiP2pConnectionChangedAction += OnConnectionChanged;

            if(!v_global.wifi.GetWifiStatus())
                isEnableWifiBtnVisible = true;

        }

        /// <summary>
        /// Null taps are ignored; the device is identified to ConnectDevice by its name rather than
        /// its MAC address, and nothing is returned or awaited here.
        /// </summary>
        private async void OnDeviceSelected(WifiDirectDevice device)
        {
            if (device == null)
                return;

            v_global.wifi.ConnectDevice(device.DeviceName); // Device name
        }

        /// <summary>
        /// The visible list is rebuilt on each event so it mirrors only the latest peer set, while
        /// v_global.scanned_devices accumulates every device ever seen, matched by MAC address.
        /// Example: with scanned_devices holding A and an event bringing A and B, the list shows A
        /// and B and only B is appended to scanned_devices.
        /// </summary>
        private void OnPeersChanged(object sender, PhoneDeviceEventArgs e)
        {
            WifiDirectDeviceList.Clear();
            
            foreach(WifiDirectDevice device in e.PhoneDevices)
            {
                bool isKnownDevice = false;

                foreach(WifiDirectDevice scannedDevice in v_global.scanned_devices)
                {
                    if(scannedDevice.DeviceMacAddress == device.DeviceMacAddress)
                    {
                        isKnownDevice = true;
                    }
                }

                if (!isKnownDevice)
                {
                    v_global.scanned_devices.Add(device);
                }


                WifiDirectDeviceList.Add(device);
            }

        }
        /// <summary>
        /// WiFiEnable true hides the enable button and shows "Connected"; false shows the button
        /// with "Disconnected".
        /// </summary>
        private void OnStateChanged(object sender, PhoneDeviceEventArgs e)
        {
            if(e.WiFiEnable)
            {
                StateText = "Connected";
                isEnableWifiBtnVisible = false;
                   
            }
            else
            {
                StateText = "Disconnected";
                isEnableWifiBtnVisible = true;
            }
        }

        /// <summary>
        /// The list is cleared before discovery starts; IsBusy is reset in finally so the busy
        /// indicator clears whether DiscoveringPeers completes or throws.
        /// </summary>
        async Task ExecuteFindPeers()
        {
            deviceList = null;
            WifiDirectDeviceList.Clear();
            IsBusy = true;

            try
            {
                await v_global.wifi.DiscoveringPeers();
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// On success the global connected flag is set and, if the test popup is flagged open, the
        /// top popup is popped and the flag cleared so a later event does not pop another page. On
        /// failure the error label is shown.
        /// </summary>
        private void OnConnectSuccessChanged(object sender, PhoneDeviceEventArgs e)
        {
            Global _global = Global.getInstance();

            if (e.ConnectSuccess == true)
            {
                _global.isConnected = true;

                if (_global.isWifiDirectTestPopupOpen == true)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.PopAsync();
                    _global.isWifiDirectTestPopupOpen = false;
                }               
            }
            else
            {
                _global.isConnected = false;
                isVisibleConnectErrorLable = true;
            }
            
        }

        private void OnConnectionChanged(object sender, PhoneDeviceEventArgs e)
        {
            Global _global = Global.getInstance();

            // The group-owner role is stored before the success check, so it updates even when the
            // connection failed.
            _global.isOwner = e.isGroupOwner;

            if (e.ConnectSuccess == true)
            {
                _global.isConnected = true;


                // softap 기기가 열린 팝업을 닫고 연결하는게 아니라 연결하고 softap 기기의 팝업을 닫습니다.
                // 연결된 그룹의 팝업만 무조건 닫아야하기 때문에 아래와 같이 코드 작성했습니다.
                if (_global.isOwner == true && _global.isWifiDirectTestPopupOpen == true)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.PopAsync();
                    _global.isWifiDirectTestPopupOpen = false;
                }

            }
            else
            {
                // Failure clears the global connected flag and shows the connect-error label, as
                // in OnConnectSuccessChanged.
                _global.isConnected = false;
                isVisibleConnectErrorLable = true;
            }

        }

        async Task ExecuteChangeWifiStatus()
        {
        }
    }
}
