using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace InstaShare.Tests
{
    // The code fixes ports 8888, 8910 and 8088: every test that may use them runs in this one collection.
    [CollectionDefinition("Phone")]
    public class PhoneCollection : ICollectionFixture<Phone>
    {
    }

    // One InstaShare started in this process as the host starts it, for the tests of the rules that the jobs rest on.
    public class Phone
    {
        public readonly string Storage = NewStorage();
        readonly List<string> shown = new List<string>();

        public Phone()
        {
            // The app reads this variable when it starts, so it has to be set before Launch.
            Environment.SetEnvironmentVariable("INSTASHARE_STORAGE", Storage);
            Android.App.PhoneScreen.Shown += Record;
            Xamarin.Forms.PhoneScreen.Shown += Record;
            Android.App.Phone.Launch(typeof(InstaShare.Droid.SplashActivity).Assembly);
            // If the app does not load within 30 s the fixture fails, and with it every test in
            // the collection.
            Assert.True(WaitFor(() => Xamarin.Forms.PhoneScreen.LoadedApplication != null, 30000), "the app did not load");
        }

        void Record(string line)
        {
            // Record and TakeShown can run on different threads, so both take this lock.
            lock (shown) shown.Add(line);
        }

        // what the phone showed besides the screen (alerts, toasts) since the last call
        public List<string> TakeShown()
        {
            lock (shown)
            {
                var lines = shown.ToList();
                shown.Clear();
                return lines;
            }
        }

        public static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            for (var watch = Stopwatch.StartNew(); watch.ElapsedMilliseconds < milliseconds; Thread.Sleep(50))
            {
                if (condition()) return true;
            }
            // One more check after the time is up, so a condition that came true during the last
            // sleep still counts.
            return condition();
        }

        // a phone's storage with two videos, an image and an audio file
        public static string NewStorage()
        {
            // A new folder on every call, so no two phones or runs share files.
            string storage = Path.Combine(Path.GetTempPath(), "instashare-test-" + Guid.NewGuid().ToString("N"));
            string disk = Path.Combine(storage, "storage", "emulated", "0");
            WriteFile(Path.Combine(disk, "Movies", "clip1.mp4"), 3000);
            WriteFile(Path.Combine(disk, "Movies", "clip2.mp4"), 5000);
            WriteFile(Path.Combine(disk, "Pictures", "photo.jpg"), 800);
            WriteFile(Path.Combine(disk, "Music", "song.mp3"), 1200);
            return storage;
        }

        public static string WriteFile(string path, int length)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            byte[] data = new byte[length];
            // Seeding with the length makes the contents repeatable: two files of the same length
            // get the same bytes.
            new Random(length).NextBytes(data);
            File.WriteAllBytes(path, data);
            return path;
        }

        // Runs the app from its start in the host, with these commands on its standard input; returns what it printed.
        public static string RunHost(string storage, string display, params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "AndroidHost.dll") + "\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.Environment["INSTASHARE_STORAGE"] = storage;
            start.Environment["INSTASHARE_DISPLAY"] = display;
            start.Environment["INSTASHARE_PEERS"] = "Phone B=02:00:00:00:00:02@127.0.0.1";
            using (Process host = Process.Start(start))
            {
                // Standard error is read and dropped so the host cannot stall on a full pipe.
                host.ErrorDataReceived += (sender, e) => { };
                host.BeginErrorReadLine();
                foreach (string command in commands) host.StandardInput.WriteLine(command);
                // Closing standard input gives the host the end of its commands. Reading all
                // output before WaitForExit keeps a full output pipe from blocking the exit.
                host.StandardInput.Close();
                string output = host.StandardOutput.ReadToEnd();
                Assert.True(host.WaitForExit(60000));
                return output;
            }
        }

        // the screens that the host printed, the last one last
        public static List<string> Screens(string output)
        {
            // The leading "\n" lets a screen at the very start split like the rest, and Skip(1)
            // drops any text before the first screen. For example "== A\nx\n== B" becomes "==
            // A\nx" and "== B".
            return ("\n" + output).Split("\n== ").Skip(1).Select(screen => "== " + screen).ToList();
        }
    }
}
