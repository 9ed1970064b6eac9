// Stand-in for AndroidX.Core (permissions answered at once: granted where the app's manifest declares
// them; app storage under INSTASHARE_STORAGE), Google Mobile Ads (the host is told the ad size asked
// for; no ads), Plugin.CurrentActivity and Acr.UserDialogs (alerts go to the host).
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            lock (Phone.Granted) return Phone.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;
        }

        public static Java.IO.File[] GetExternalFilesDirs(Context context, string type) =>
            new[] { new Java.IO.File(Phone.Storage($"Android/data/{Phone.Package}/files/{type}")) };
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>
        /// This stub always answers false, whereas Android answers true after the user has denied
        /// the permission without asking not to be asked again.
        /// </summary>
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => false;

        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            Permission[] results = permissions.Select(p => Phone.Declares(p) ? Permission.Granted : Permission.Denied).ToArray();
            lock (Phone.Granted)
                foreach (string p in permissions.Where((p, i) => results[i] == Permission.Granted)) Phone.Granted.Add(p);
            activity.OnRequestPermissionsResult(requestCode, permissions, results);
        }
    }
}

namespace Android.Gms.Ads
{
    public class AdSize : Java.Lang.Object
    {
        readonly string name;
        AdSize(string name) { this.name = name; }
        public override string ToString() => name;
        public static AdSize Banner { get; } = new AdSize("Banner 320x50");
        public static AdSize LargeBanner { get; } = new AdSize("LargeBanner 320x100");
        public static AdSize MediumRectangle { get; } = new AdSize("MediumRectangle 300x250");
        public static AdSize FullBanner { get; } = new AdSize("FullBanner 468x60");
        public static AdSize Leaderboard { get; } = new AdSize("Leaderboard 728x90");
        public static AdSize SmartBanner { get; } = new AdSize("SmartBanner");
    }

    public class AdRequest : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdView : Views.View
    {
        public AdView(Context context) : base(context) { }
        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }
        public void LoadAd(AdRequest request) => PhoneScreen.Show($"[ad] {AdSize} requested");
    }
}

namespace Plugin.CurrentActivity
{
    public class CrossCurrentActivity
    {
        public static CrossCurrentActivity Current { get; } = new CrossCurrentActivity();
        public Activity Activity { get; set; }
        public Context AppContext => Application.Context;
        public void Init(Activity activity, Bundle bundle) => Activity = activity;
    }
}

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();
        public static void Init(Activity activity) { }

        /// <summary>
        /// The returned task is already complete, whereas Acr.UserDialogs completes it only when
        /// the user closes the alert.
        /// </summary>
        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            PhoneScreen.Show($"[alert] {title}: {message} [{okText ?? "Ok"}]");
            return Task.CompletedTask;
        }
    }
}
