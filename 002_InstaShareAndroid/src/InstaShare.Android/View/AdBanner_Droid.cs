using Android.Content;
using Android.Gms.Ads;
using InstaShare.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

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
            if (e.OldElement == null)
            {
                AdView adView = new AdView(Context);
                switch ((Element as AdBanner).Size)
                {
                    case AdBanner.Sizes.BANNER:
                        adView.AdSize = AdSize.Banner;
                        break;
                    case AdBanner.Sizes.LARGEBANNER:
                        adView.AdSize = AdSize.LargeBanner;
                        break;
                    case AdBanner.Sizes.MEDIUMRECTANGLE:
                        adView.AdSize = AdSize.MediumRectangle;
                        break;
                    case AdBanner.Sizes.FULLBANNER:
                        adView.AdSize = AdSize.FullBanner;
                        break;
                    case AdBanner.Sizes.LEADERBOARD:
                        adView.AdSize = AdSize.Leaderboard;
                        break;
                    case AdBanner.Sizes.SMARTBANNER:
                        adView.AdSize = AdSize.SmartBanner;
                        break;
                    default:
                        adView.AdSize = AdSize.Banner;
                        break;
                }
                adView.AdUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

                AdRequest.Builder adRequestBuilder = new AdRequest.Builder();

                adView.LoadAd(adRequestBuilder.Build());

                SetNativeControl(adView);
            }
        }
    }
}
