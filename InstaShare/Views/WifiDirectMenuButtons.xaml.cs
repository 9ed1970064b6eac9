/*
 * Code-behind for a page that binds a WifiDirectMenuButtonViewModel, shows an alert for Wi-Fi
 * Direct errors and drives a draggable bottom sheet. Pan gestures move the sheet live. On release
 * it snaps to the nearer of two lock states: closed at 0, or open at 60% of page height upward.
 * Search focus and tap handlers open or close the sheet through the same coordinate helpers. Field
 * y carries the sheet's resting translation from one gesture to the next.
 */
using InstaShare.Models;
using InstaShare.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WifiDirectMenuButtons : ContentPage
    {
        WifiDirectMenuButtonViewModel wifiDirectMenuButtonViewModel;
        /// <summary>
        /// y is the sheet's translation when the current pan began; pan offsets are added to it.
        /// </summary>
        private double x, y;
        private bool isDrawerOpen;

        public WifiDirectMenuButtons()
        {
            InitializeComponent();


            wifiDirectMenuButtonViewModel = new WifiDirectMenuButtonViewModel();
            this.BindingContext = wifiDirectMenuButtonViewModel;

            wifiDirectMenuButtonViewModel.wifiDirectActionErrorevent += OnWifiDirectActionError;
            // Errors from the view model and from the global sender both reach the same alert
            // handler.
            Global.getInstance().wifiSender.wifiDirectActionErrorevent += OnWifiDirectActionError;
        }

        private void OnWifiDirectActionError(object sender, ErrorEventArgs e)
        {
            // The DisplayAlert overload is chosen by the number of options; any other count falls
            // back to a single "Ok" button.
            if (e.errorActionOptions.Length == 1)
            {
                DisplayAlert(e.errorTitle, e.errorMessage, e.errorActionOptions[0]);
            }
            else if (e.errorActionOptions.Length == 2)
            {
                DisplayAlert(e.errorTitle, e.errorMessage, e.errorActionOptions[0], e.errorActionOptions[1]);
            }
            else
            {
                DisplayAlert(e.errorTitle, e.errorMessage, "Ok");
            }
        }

        void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {

            switch (e.StatusType)
            {
                case GestureStatus.Running:

                    // The drag is clamped between 0 and minus 75% of page height, e.g. Height 800,
                    // y 0, TotalY -700 gives -600.
                    double range = Math.Max(Math.Min(0, y + e.TotalY), -Math.Abs(this.Height - this.Height * (0.25)));
                    bottomSheet.TranslateTo(bottomSheet.X, range, 20, null);
                    break;

                case GestureStatus.Completed:

                    y = bottomSheet.TranslationY;
                    // For example, Height 800 and a combined offset of -400 give proportion 0.5,
                    // which is nearer 0.6, so the sheet snaps to -480.
                    double closestLock = Math.Max(Math.Min(0, -1000), -Math.Abs(getClosestLockState(e.TotalY + y)));

                    // A negative TotalY counts as an upward swipe and only selects the easing
                    // curve.
                    if (isSwipeUp(e))
                        bottomSheet.TranslateTo(bottomSheet.X, closestLock, 250, Easing.SpringIn);
                    else
                        bottomSheet.TranslateTo(bottomSheet.X, closestLock, 250, Easing.SpringOut);
                    // Stored so the next pan starts from the snapped position.
                    y = closestLock;
                    break;
            }
        }




        public bool isSwipeUp(PanUpdatedEventArgs e)
        {
            if (e.TotalY < 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public double getClosestLockState(double TranslationY)
        {

            double[] lockStates = { 0, 0.6 };
            double proportion = Math.Abs(TranslationY) / this.Height;

            // The sentinel exceeds any real distance; the strict comparison means a tie at
            // proportion 0.3 keeps index 0, the closed state.
            double closestLockDistance = 10000;
            int closestLockDistanceIndex = 0;
            for (int i = 0; i < lockStates.Length; i++)
            {
                double distance = Math.Abs(lockStates[i] - proportion);
                if (distance < closestLockDistance)
                {
                    closestLockDistance = distance;
                    closestLockDistanceIndex = i;
                }
            }

            return getProportionCoordinate(lockStates[closestLockDistanceIndex]);
        }



        public double getProportionCoordinate(double proportion)
        {
            return this.Height * proportion;
        }

        private void SearchBar_Focused(object sender, FocusEventArgs e)
        {
            GridFilter.IsVisible = true;

            openBottomSheet();
        }

        private void openBottomSheet()
        {
            // Open position is 60% of page height upward.
            double closestLock = Math.Max(Math.Min(0, -1000), -Math.Abs(getProportionCoordinate(0.6)));
            bottomSheet.TranslateTo(bottomSheet.X, closestLock, 150, Easing.SpringIn);

            isDrawerOpen = true;
        }

        private void closeBottomSheet()
        {
            // Closed position is translation 0.
            double closestLock = Math.Max(Math.Min(0, -1000), -Math.Abs(getProportionCoordinate(0)));
            bottomSheet.TranslateTo(bottomSheet.X, closestLock, 150, Easing.SpringIn);
            isDrawerOpen = false;
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            closeBottomSheet();
        }

        private async void BoxViewTapped(object sender, EventArgs e)
        {
            // Only openBottomSheet and closeBottomSheet set this flag.
            if (isDrawerOpen)
            {
                closeBottomSheet();
            }
            else
            {
                openBottomSheet();
            }
        }
    }
}
