// Stand-in for Xamarin.Essentials (not served here): the display size from INSTASHARE_DISPLAY, preferences kept in
// the app's private storage under INSTASHARE_STORAGE, the browser and the file picker of the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo
        {
            get
            {
                var s = (Environment.GetEnvironmentVariable("INSTASHARE_DISPLAY") ?? "").Split('x');
                // Only width and height are filled, from the environment variable or else 1080 by
                // 1920; Xamarin.Essentials reports the real display's size and also its density,
                // orientation and rotation.
                return s.Length == 2 && double.TryParse(s[0], out var w) && double.TryParse(s[1], out var h) ? new DisplayInfo(w, h) : new DisplayInfo(1080, 1920);
            }
        }
    }

    public readonly struct DisplayInfo
    {
        internal DisplayInfo(double width, double height) { Width = width; Height = height; }
        public double Width { get; }
        public double Height { get; }
    }

    // Kept as Android keeps the default shared preferences: <storage>/data/data/<package>/shared_prefs/<package>_preferences.xml
    public static class Preferences
    {
        static readonly object gate = new object();

        static string FilePath
        {
            get
            {
                var storage = Environment.GetEnvironmentVariable("INSTASHARE_STORAGE");
                if (string.IsNullOrEmpty(storage)) storage = Path.Combine(Path.GetTempPath(), "instashare");
                return Path.Combine(storage, "data", "data", "com.prirador.instashare", "shared_prefs", "com.prirador.instashare_preferences.xml");
            }
        }

        static XElement Map() => File.Exists(FilePath) ? XElement.Load(FilePath) : new XElement("map");
        static XElement Entry(XElement map, string key) => map.Elements().FirstOrDefault(e => (string)e.Attribute("name") == key);

        public static bool ContainsKey(string key) { lock (gate) return Entry(Map(), key) != null; }

        public static string Get(string key, string defaultValue) { lock (gate) return Entry(Map(), key)?.Value ?? defaultValue; }

        public static void Set(string key, string value)
        {
            lock (gate)
            {
                var map = Map();
                Entry(map, key)?.Remove();
                if (value != null) map.Add(new XElement("string", new XAttribute("name", key), value));
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                map.Save(FilePath);
            }
        }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri)
        {
            // Nothing is opened here: the address is only shown on the phone screen, unlike
            // Xamarin.Essentials, which launches the browser.
            PhoneScreen.Show("[browser] " + uri);
            return Task.CompletedTask;
        }
    }

    // The host's picker picks nothing.
    public static class FilePicker
    {
        public static Task<IEnumerable<FileResult>> PickMultipleAsync(PickOptions options = null) => Task.FromResult<IEnumerable<FileResult>>(null);
    }

    public class FileResult
    {
        /// <summary>
        /// This has no setter, so it stays null here; Xamarin.Essentials gives the picked file's
        /// path.
        /// </summary>
        public string FullPath { get; }
    }

    public class PickOptions
    {
        public FilePickerFileType FileTypes { get; set; }
        public string PickerTitle { get; set; }
    }

    public class FilePickerFileType
    {
        public static FilePickerFileType Videos { get; } = new FilePickerFileType();
    }
}
