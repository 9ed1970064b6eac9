/*
 * Shows a popup of devices; a tap closes it, stores the tapped device in the Global singleton as
 * both the action target and the video streaming device, then raises a selection event with that
 * device and the constructor's action string.
 */
using InstaShare.Models;
using InstaShare.ViewModels;
using InstaShare.Views;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectConnectedDevice : PopupPage {
        /// <summary>
        /// Raised through the page held in Global, so handlers attached to other instances never
        /// run.
        /// </summary>
        public event EventHandler<SelectConnectedDeviceEventArgs> OnSelectConnectedDevice;
        public string _action { get; set; }
        public SelectConnectedDevice() {
            InitializeComponent();
            BindingContext = new SelectConnectedDeviceViewModel();
        }

        /// <summary>
        /// The action is only echoed back in the event arguments; the parameterless constructor
        /// leaves it null.
        /// </summary>
        public SelectConnectedDevice(string action) {
            InitializeComponent();
            _action = action;
            BindingContext = new SelectConnectedDeviceViewModel();
        }

        void TapGestureRecognizer_Tapped(object sender, EventArgs e) {
            Global g = Global.getInstance();
            System.Console.WriteLine("Device cliecked = " + sender.ToString());
            var deviceSelected = (WifiDirectDevice)((TappedEventArgs)e).Parameter;
            // Closing comes before the null check, so a tap without a device still dismisses the
            // popup.
            PopupNavigation.PopAsync(true);
            if (deviceSelected == null) return;
            // set the device to share the video
            g.SelectedDeviceForAction = deviceSelected;
            g.selectedVideoStreamingDevice = g.SelectedDeviceForAction;

            // emit the event on selected connected device
            g.selectConnectedDevicePopupPage.OnSelectConnectedDevice?.Invoke(this,
                new SelectConnectedDeviceEventArgs() { action = _action, wifiDevice = deviceSelected });


        }
    }
}
