/*
 * Declares a Xamarin.Forms view that only stores a chosen banner size and starts out with a
 * transparent background.
 */
using Xamarin.Forms;

namespace InstaShare.Views
{
    public class AdBanner : View
    {
        public enum Sizes
        {
            Standardbanner,
            LargeBanner,
            MediumRectangle,
            FullBanner,
            Leaderboard,
            SmartBannerPortrait
        }

        /// <summary>
        /// Defaults to Standardbanner, the enum's first member, when it is never set.
        /// </summary>
        public AdBanner.Sizes Size { get; set; }

        public AdBanner()
        {
            BackgroundColor = Color.Transparent;
        }
    }
}
