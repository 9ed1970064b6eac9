// Stand-in for the phone that runs InstaShare: it launches the app's MainLauncher activity, prints the
// screen (to standard output, with what the phone shows: [toast], [alert], [ad], ...) and reads taps
// from standard input: "tap TEXT", "back", or an empty line. The end of input ends the app.
using System;
using System.IO;
using System.Threading;
using AndroidHost;

var output = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true };
Console.SetOut(Console.Error); // the app's own console output goes to standard error
void Print(string text) { lock (output) output.WriteLine(text); }
Android.App.PhoneScreen.Shown += Print;
Xamarin.Forms.PhoneScreen.Shown += Print;

Android.App.Phone.Launch(typeof(InstaShare.Droid.SplashActivity).Assembly);
for (int waited = 0; Xamarin.Forms.PhoneScreen.LoadedApplication == null; waited += 100)
{
    if (waited > 60000) { Console.Error.WriteLine("The app did not load."); Environment.Exit(1); }
    Thread.Sleep(100);
}
PrintWhenSettled();

for (string line; (line = Console.ReadLine()) != null;)
{
    line = line.Trim();
    if (line.StartsWith("tap ")) Screen.Tap(line.Substring(4).Trim());
    else if (line == "back") Screen.Back();
    PrintWhenSettled();
}
Environment.Exit(0); // the app's listener threads end with it

// Give background work (sockets, transfers) a moment: print the screen once it holds still for 0.4 s (at most 10 s).
void PrintWhenSettled()
{
    string last = null, now;
    for (int still = 0, polls = 0; still < 2 && polls < 50; polls++)
    {
        Thread.Sleep(200);
        now = Screen.Render();
        still = now == last ? still + 1 : 0;
        last = now;
    }
    Print(last);
}
