/*
 * Chooses a style resource dictionary at startup by comparing the main display's pixel width
 * against fixed thresholds, merges it into the app resources, then shows the shell.
 * getDeviceResolutionType returns a tier name, and LoadStyles matches that name as a string, so
 * the two must agree on spelling. IsASmallDevice is a separate check that tests both width and
 * height.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using InstaShare.Styles;

namespace InstaShare
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            // Styles are merged before AppShell is created, so pages built by the shell can
            // resolve them.
            LoadStyles();

            MainPage = new AppShell();
        }

        #region Custom methods
     

        private void LoadStyles()
        {
            var typeResolution = getDeviceResolutionType();

            // Each string here must exactly match one returned by getDeviceResolutionType. Because
            // that method always returns one of these four, exactly one dictionary is merged.
            if (typeResolution == "Xxxhdpi")
            {
                dictionary.MergedDictionaries.Add(XxxhdpiDevicesStyle.SharedInstance);
            }
            else if (typeResolution == "Xxhdpi")
            {
                dictionary.MergedDictionaries.Add(XxhdpiDevicesStyle.SharedInstance);
            }
            else if (typeResolution == "Xhdpi")
            {
                dictionary.MergedDictionaries.Add(XhdpiDevicesStyle.SharedInstance);
            }
            else if (typeResolution == "Small")
            {
                dictionary.MergedDictionaries.Add(SmallDevicesStyle.SharedInstance);
            }
        }


        /// <summary>
        /// Tiers are tested from widest down, so the first threshold met wins. For example, a width
        /// of 1080 fails 1440 but passes 960, giving "Xxhdpi". Any width under 720 is "Small".
        /// </summary>
        public static string getDeviceResolutionType()
        {
            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

            var width = mainDisplayInfo.Width;
            var height = mainDisplayInfo.Height;

            if (width >= xxxhdpiWidthResolution)
            {
                return "Xxxhdpi";
            }
            else if (width >= xxhdpiWidthResolution)
            {
                return "Xxhdpi";
            }
            else if (width >= xhdpiWidthresolution)
            {
                return "Xhdpi";
            }
            else
            {
                return "Small";
            }
        }


        private const int smallWidthResolution = 480;
        private const int smallHeightResolution = 800;

        private const int xhdpiWidthresolution = 720;
        private const int xhdpiHeightResolution = 1280;

        private const int xxhdpiWidthResolution = 960;
        private const int xxhdpiHeightResolution = 1600;

        private const int xxxhdpiWidthResolution = 1440;
        private const int xxxhdpiHeightresolution = 2560;

        public static bool IsASmallDevice()
        {
            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

            var width = mainDisplayInfo.Width;
            var height = mainDisplayInfo.Height;

            // Both limits must hold: 480×800 gives true, but 480×854 gives false. This is stricter
            // than the "Small" tier, which only needs a width under 720.
            return width <= smallWidthResolution && height <= smallHeightResolution;
        }
        #endregion


        protected override void OnStart()
        {

        }

        protected override void OnSleep()
        {

        }

        protected override void OnResume()
        {

        }
    }
}
