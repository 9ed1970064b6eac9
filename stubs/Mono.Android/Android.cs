// Stand-in for Mono.Android (the phone): activities and their lifecycle, broadcasts, permissions,
// toasts and storage paths. Phone and PhoneScreen exist only here: Phone plays Android starting the
// app, PhoneScreen hands what the phone would show to the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    public static class PhoneScreen
    {
        public static event Action<string> Shown;
        public static void Show(string line) => Shown?.Invoke(line);
    }

    public static class Phone
    {
        static readonly object gate = new object();
        static Activity current;
        static Assembly app;
        static XElement manifest;
        internal static readonly HashSet<string> Granted = new HashSet<string>();

        internal static string Setting(string name, string fallback) =>
            string.IsNullOrEmpty(System.Environment.GetEnvironmentVariable(name)) ? fallback : System.Environment.GetEnvironmentVariable(name);

        // INSTASHARE_STORAGE stands for the phone's storage; the phone's own disk is <it>/storage/emulated/0.
        internal static string Storage(string path)
        {
            string dir = Path.Combine(Setting("INSTASHARE_STORAGE", Path.Combine(Path.GetTempPath(), "instashare")), "storage/emulated/0", path);
            Directory.CreateDirectory(dir);
            return dir;
        }

        // The app's AndroidManifest.xml, copied beside its assembly.
        static XElement Manifest()
        {
            if (manifest == null && app != null)
            {
                string file = Path.Combine(Path.GetDirectoryName(app.Location), "AndroidManifest.xml");
                manifest = File.Exists(file) ? XElement.Load(file) : new XElement("manifest");
            }
            return manifest ?? new XElement("manifest");
        }

        internal static string Package => (string)Manifest().Attribute("package") ?? app?.GetName().Name;

        internal static bool Declares(string permission) =>
            Manifest().Elements("uses-permission").Any(e => (string)e.Attribute(XName.Get("name", "http://schemas.android.com/apk/res/android")) == permission);

        public static void Launch(Assembly assembly)
        {
            app = assembly;
            Start(assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
        }

        internal static void Start(Type type)
        {
            lock (gate)
            {
                Activity previous = current;
                previous?.OnPause();
                current = (Activity)Activator.CreateInstance(type);
                current.OnCreate(null);
                current.OnStart();
                current.OnResume();
                previous?.OnStop();
                if (previous?.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) previous.OnDestroy();
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
    }

    public class Activity : Context
    {
        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState) { }
        protected internal virtual void OnStart() { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnPause() { }
        protected internal virtual void OnStop() { }
        protected internal virtual void OnDestroy() { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Runtime.GeneratedEnum] Permission[] grantResults) { }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string WifiService = "wifi", WifiP2pService = "wifip2p";
        static readonly List<(BroadcastReceiver receiver, IntentFilter filter, Context context)> receivers = new List<(BroadcastReceiver, IntentFilter, Context)>();

        public Looper MainLooper => Looper.MainLooper;

        /// <summary>
        /// Only the intent's component type is used here. An intent made from an action alone has
        /// no component, so this stub throws from Activator, whereas Android resolves the action to
        /// an activity.
        /// </summary>
        public void StartActivity(Intent intent) => App.Phone.Start(intent.Component);

        public Java.Lang.Object GetSystemService(string name) => name switch
        {
            WifiService => Net.Wifi.WifiManager.Device,
            WifiP2pService => Net.Wifi.P2p.WifiP2pManager.Device,
            _ => null
        };

        // Like Android's sticky broadcasts, a receiver gets the last state and this device's details at once.
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers) receivers.Add((receiver, filter, this));
            Intent sticky = null;
            foreach (string action in filter.Actions)
                if (Net.Wifi.P2p.WifiP2pManager.Sticky(action) is Intent intent)
                    receiver.OnReceive(this, sticky = intent);
            return sticky;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            // Removing a receiver that was never registered does nothing in this stub, unlike
            // Android, which throws IllegalArgumentException.
            lock (receivers) receivers.RemoveAll(r => r.receiver == receiver);
        }

        internal static void Broadcast(Intent intent)
        {
            (BroadcastReceiver receiver, IntentFilter filter, Context context)[] all;
            lock (receivers) all = receivers.ToArray();
            // Each matching receiver runs at once, on the sender's thread and in order of
            // registration, whereas Android delivers a broadcast later on the main thread.
            foreach (var r in all)
                if (r.filter.Actions.Contains(intent.Action)) r.receiver.OnReceive(r.context, intent);
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class Intent : Java.Lang.Object
    {
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        internal Type Component { get; }
        public string Action { get; }

        public Intent(Context packageContext, Type type) { Component = type; }
        public Intent(string action) { Action = action; }

        public Intent PutExtra(string name, object value) { extras[name] = value; return this; }
        /// <summary>
        /// In this stub an extra stored with another type throws InvalidCastException, whereas
        /// Android's getIntExtra gives the default value instead.
        /// </summary>
        public int GetIntExtra(string name, int defaultValue) => extras.TryGetValue(name, out object v) ? (int)v : defaultValue;
        public Java.Lang.Object GetParcelableExtra(string name) => extras.TryGetValue(name, out object v) ? (Java.Lang.Object)v : null;
    }

    public class IntentFilter : Java.Lang.Object
    {
        internal List<string> Actions { get; } = new List<string>();
        public void AddAction(string action) => Actions.Add(action);
    }
}

namespace Android.Content.PM
{
    public enum Permission { Granted = 0, Denied = -1 }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }
    public class PersistableBundle : Java.Lang.Object { }

    public class Looper : Java.Lang.Object
    {
        internal static readonly Looper MainLooper = new Looper();
    }

    public static class Environment
    {
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(App.Phone.Storage(""));
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string ChangeWifiState = "android.permission.CHANGE_WIFI_STATE";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public Content.Context Context { get; }
        public View(Content.Context context) { Context = context; }
    }
}

namespace Android.Widget
{
    public enum ToastLength { Short, Long }

    public class Toast : Java.Lang.Object
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        /// <summary>
        /// The duration is ignored and nothing is drawn. The text only goes to the host through
        /// PhoneScreen.
        /// </summary>
        public static Toast MakeText(Content.Context context, string text, ToastLength duration) => new Toast(text);
        public void Show() => App.PhoneScreen.Show("[toast] " + text);
    }
}
