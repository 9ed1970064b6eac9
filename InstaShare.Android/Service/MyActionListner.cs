/*
 * A Wi-Fi Direct action callback. On success it shows its message as a short toast and then runs
 * onSuccess; on failure it toasts the message with the reason and skips onSuccess.
 */
using System;
using Android.Content;
using Android.Net.Wifi.P2p;
using Android.Widget;

namespace InstaShare.Droid.Service
{
    class MyActionListner : Java.Lang.Object, WifiP2pManager.IActionListener
    {
        private readonly Context context;
        private readonly string message;
        private readonly Action onSuccess;

        public MyActionListner(Context context, string message, Action onSuccess)
        {
            this.context = context;
            this.message = message;
            this.onSuccess = onSuccess;
        }

        public void OnSuccess()
        {
            Toast.MakeText(context, message, ToastLength.Short).Show();
            // Called without a null check, so onSuccess must not be null.
            onSuccess();
        }

        public void OnFailure(WifiP2pFailureReason reason)
        {
            Toast.MakeText(context, message + " failed (" + reason + ")", ToastLength.Short).Show();
        }
    }
}
