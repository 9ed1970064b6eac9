/*
 * Starts the Android side of the app. It initialises the plugins and Forms, then stores the Wi-Fi
 * Direct manager, its channel, the Wi-Fi manager and a broadcast receiver in static
 * Model.WifiManager fields for the listeners to use. It fills Global with the platform services
 * and only then loads the shared App. The receiver listens for four Wi-Fi Direct broadcasts while
 * the activity is resumed. Permission results go to StorageService and WifiDirectService before
 * the base class.
 */
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net.Wifi.P2p;
using Android.OS;
using Android.Runtime;
using InstaShare.Droid.Service;
using InstaShare.Models;
using Plugin.CurrentActivity;

namespace InstaShare.Droid
{
    [Activity(Label = "InstaShare")]
    public class MainActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        private IntentFilter intentFilter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            UserDialogs.Init(this);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            Model.WifiManager.manager = (WifiP2pManager)GetSystemService(WifiP2pService);
            // Needs the manager stored just above. Callbacks arrive on the main looper, and with a
            // null channel listener nothing reports a lost channel.
            Model.WifiManager.channel = Model.WifiManager.manager.Initialize(this, MainLooper, null);
            Model.WifiManager.deviceWifiManager = (Android.Net.Wifi.WifiManager)GetSystemService(WifiService);
            Model.WifiManager.receiver = new WiFiDirectBroadcastReceiver(Model.WifiManager.manager, Model.WifiManager.channel, this);
            // Built once here; OnResume reuses it on every registration.
            intentFilter = new IntentFilter();
            intentFilter.AddAction(WifiP2pManager.WifiP2pStateChangedAction);
            intentFilter.AddAction(WifiP2pManager.WifiP2pPeersChangedAction);
            intentFilter.AddAction(WifiP2pManager.NetworkStateChangedAction);
            intentFilter.AddAction(WifiP2pManager.WifiP2pThisDeviceChangedAction);

            // WifiDirectService creates the Receiver and the Sender whose events the pages subscribe to
            Global v_global = Global.getInstance();
            v_global.wifi = new WifiDirectService();
            v_global.wifiReceiver = Receiver.wifiFileReceiver;
            v_global.wifiSender = Sender.sender;
            v_global.storageService = new StorageService();
            v_global.mediaService = new MediaService();
            v_global.httpServer = new HttpServer();
            v_global.httpClientService = new HttpClientService();

            // Global is filled first, so App and the pages it creates already find the services.
            LoadApplication(new App());
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Paired with the unregistration in OnPause, so Wi-Fi Direct broadcasts are handled
            // only while the activity is in front.
            RegisterReceiver(Model.WifiManager.receiver, intentFilter);
        }

        protected override void OnPause()
        {
            base.OnPause();
            UnregisterReceiver(Model.WifiManager.receiver);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            StorageService.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            WifiDirectService.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
    }
}
