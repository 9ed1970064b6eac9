/*
 * Renders the shared AdBanner view on Android as a Google Mobile Ads AdView. When the renderer is
 * first attached, it maps the element's Size to an AdSize, sets the ad unit, loads a request with
 * default settings and installs the AdView as the native control.
 */
using Android.Content;
using Android.Gms.Ads;
using InstaShare.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(AdBanner), typeof(InstaShare.Droid.Service.AdBanner_Droid))]

namespace InstaShare.Droid.Service
{
    class AdBanner_Droid : ViewRenderer
    {
        Context context;
        public AdBanner_Droid(Context _context) : base(_context)
        {
            context = _context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<View> e)
        {
            base.OnElementChanged(e);
            // OldElement is null only on first attachment, so the AdView is built once and is not
            // rebuilt when the element is later swapped.
            if (e.OldElement == null)
            {
                AdView adView = new AdView(Context);
                // The cast relies on the ExportRenderer attribute, which binds this renderer to
                // AdBanner elements.
                switch ((Element as AdBanner).Size)
                {
                    case AdBanner.Sizes.Standardbanner:
                        adView.AdSize = AdSize.Banner;
                        break;
                    case AdBanner.Sizes.LargeBanner:
                        adView.AdSize = AdSize.LargeBanner;
                        break;
                    case AdBanner.Sizes.MediumRectangle:
                        adView.AdSize = AdSize.MediumRectangle;
                        break;
                    case AdBanner.Sizes.FullBanner:
                        adView.AdSize = AdSize.FullBanner;
                        break;
                    case AdBanner.Sizes.Leaderboard:
                        adView.AdSize = AdSize.Leaderboard;
                        break;
                    case AdBanner.Sizes.SmartBannerPortrait:
                        adView.AdSize = AdSize.SmartBanner;
                        break;
                    // Any Sizes value without its own case falls back to the standard banner, the
                    // same result as Standardbanner.
                    default:
                        adView.AdSize = AdSize.Banner;
                        break;
                }
                adView.AdUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

                AdRequest.Builder adRequestBuilder = new AdRequest.Builder();

                // The request is built with no targeting or extras, so the ad loads with default
                // settings.
                adView.LoadAd(adRequestBuilder.Build());

                // Setting the AdView as the native control makes Xamarin.Forms lay it out and show
                // it in place of the element.
                SetNativeControl(adView);
            }
        }
    }
}
