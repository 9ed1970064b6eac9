using System.IO;
using System.Linq;
using Xunit;

namespace InstaShare.Tests
{
    // One test for each job, run from the start in the host as a user would.
    [Collection("Phone")]
    public class JobTests
    {
        /// <summary>
        /// Opens the connect page, starts discovery and picks the peer. After these three commands,
        /// screens[3] is the home page again, showing the connection.
        /// </summary>
        static readonly string[] Connect = { "tap [Connect.png]", "tap Find Peer", "tap Phone B" };

        /// <summary>
        /// Run hands every command to the host at once and parses the output only after the process
        /// has ended.
        /// </summary>
        static string[] Run(string storage, params string[] commands) => Phone.Screens(Phone.RunHost(storage, "1080x1920", commands)).ToArray();

        /// <summary>
        /// Builds a path under the fake storage's emulated/0 root, the folder the app treats as the
        /// phone's disk; for example, Disk(s, "Movies", "clip1.mp4") is the first sample video.
        /// </summary>
        static string Disk(string storage, params string[] path) => Path.Combine(new[] { storage, "storage", "emulated", "0" }.Concat(path).ToArray());

        /// <summary>
        /// One display per width band, so every style dictionary gets loaded at start: by the rule
        /// in AppRulesTests, widths 480, 800, 1080 and 1440 fall in Small, Xhdpi, Xxhdpi and
        /// Xxxhdpi.
        /// </summary>
        [Theory]
        [InlineData("480x800")]
        [InlineData("800x1280")]
        [InlineData("1080x1920")]
        [InlineData("1440x2560")]
        public void StartShowsTheHomePageWithEachStyleDictionary(string display)
        {
            // the home page shows the connection 3 s after it is made: each empty line waits at least 0.6 s
            string output = Phone.RunHost(Phone.NewStorage(), display, "", "", "", "", "", "");
            string home = Phone.Screens(output).Last();
            // The line after the tab names is the count of selected files, which is 0 on a fresh
            // start.
            Assert.StartsWith("== WifiDirectMenuButtons ==\n[menu] Home | Help and FAQ | About\nVideos\nImages\nAudio\n0\n", home);
            foreach (string text in new[] { "[Connect.png]", "[Disconnect.png]", "Send Files", "Receive Files", "Stream Media", "Play Media", "Is Connected :  No" })
                Assert.Contains("\n" + text + "\n", home);
            // An ad line is printed before the first screen.
            Assert.StartsWith("[ad] ", output);
        }

        [Fact]
        public void BrowseMediaListsTheStorageFilesByTab()
        {
            string storage = Phone.NewStorage();
            string[] screens = Run(storage, "tap Images", "tap Audio");
            // The Videos tab lists sizes rounded to one decimal place in KB: 3000 bytes is 2.93
            // KB, shown as 2.9, and 5000 bytes is 4.88 KB, shown as 4.9, so a size that was cut
            // off instead of rounded would read 4.8.
            Assert.Contains("\nclip1.mp4\n2.9 KB\nclip2.mp4\n4.9 KB\n", screens[0]);
            Assert.DoesNotContain("song.mp3", screens[0]);
            // The Images tab shows each image by its full path in brackets rather than by name.
            Assert.Contains("\n[" + Disk(storage, "Pictures", "photo.jpg") + "]\n", screens[1]);
            Assert.DoesNotContain("clip1.mp4", screens[1]);
            Assert.Contains("\nAudio\n0\nsong.mp3\n", screens[2]);
        }

        [Fact]
        public void SelectFilesCountsThemAndTheSelectedFilesPopupDropsThem()
        {
            // Tapping a file toggles it, so the count goes 1, 0, 1, 2. "tap 2" taps the count to
            // open the popup of selected files. Tapping a file in the popup drops it, and Close
            // returns with the count at 1.
            string[] screens = Run(Phone.NewStorage(), "tap clip1.mp4", "tap clip1.mp4", "tap clip1.mp4", "tap clip2.mp4", "tap 2", "tap clip1.mp4", "tap Close");
            Assert.Contains("\nAudio\n1\n", screens[1]);
            Assert.Contains("\nAudio\n0\n", screens[2]);
            Assert.Contains("\nAudio\n2\n", screens[4]);
            Assert.StartsWith("== SelectedItemsPopupPage ==\nSelected Files\nclip1.mp4\nclip2.mp4\nClose", screens[5]);
            Assert.StartsWith("== SelectedItemsPopupPage ==\nSelected Files\nclip2.mp4\nClose", screens[6]);
            Assert.Contains("\nAudio\n1\n", screens[7]);
        }

        [Fact]
        public void FindAndConnectJoinsThePeerAndTellsTheOwnerThisPhone()
        {
            // The file selection and Send Files after connecting lead to screens[5], the list of
            // devices the group owner has recorded.
            string[] screens = Run(Phone.NewStorage(), Connect.Concat(new[] { "tap clip1.mp4", "tap Send Files" }).ToArray());
            Assert.StartsWith("== WifiDirectTestPage ==\nFind Peer and Connect\nFind Peer", screens[1]);
            Assert.Contains("[toast] Discovery Initiated", screens[1]);
            Assert.StartsWith("== WifiDirectTestPage ==\nFind Peer and Connect\nPhone B\nFind Peer", screens[2]);
            Assert.StartsWith("== WifiDirectMenuButtons ==", screens[3]);
            // This phone joined as a client, not as the group owner.
            Assert.Contains("\nIs Connected :  Yes\nIs Group Owner  : No\n", screens[3]);
            // the owner (this phone itself, over 127.0.0.1) lists the phone that sent its name and MAC on port 8910
            Assert.StartsWith("== SelectConnectedDevice ==\nConnected Device List\nPlease Select Device \nPhone B\nInstaShare Phone", screens[5]);
        }

        [Fact]
        public void DisconnectEndsTheGroup()
        {
            // The Disconnect image tapped after connecting should switch the status back to No.
            string[] screens = Run(Phone.NewStorage(), Connect.Append("tap [Disconnect.png]").ToArray());
            Assert.Contains("\nIs Connected :  Yes\n", screens[3]);
            Assert.Contains("\nIs Connected :  No\nIs Group Owner  : No\n", screens[4]);
        }

        [Fact]
        public void ReceiveFilesListensInTheInstaShareFolderUntilStopped()
        {
            string storage = Phone.NewStorage();
            // screens[4] follows Receive Files and shows the receiver running; screens[5] follows
            // Stop.
            string[] screens = Run(storage, Connect.Concat(new[] { "tap Receive Files", "tap Stop" }).ToArray());
            Assert.Contains("\nReceiver Status : Running \nStop\n", screens[4]);
            Assert.True(Directory.Exists(Disk(storage, "InstaShare")));
            // The receive folder is saved in the app's shared preferences file, found as the
            // single *_preferences.xml anywhere under the storage.
            Assert.Contains(Disk(storage, "InstaShare"), File.ReadAllText(Directory.GetFiles(storage, "*_preferences.xml", SearchOption.AllDirectories).Single()));
            Assert.Contains("\nReceiver Status : Stopped \n", screens[5]);
        }

        [Fact]
        public void SendFilesWritesTheSelectedFileIntoTheReceiversFolder()
        {
            string storage = Phone.NewStorage();
            // The receiver is started, stopped and started again before the file is chosen, so a
            // restart must leave it listening. screens[8] is the device list, [9] is the sender's
            // status after picking Phone B, and [10] is the status after tapping Receiver.
            string[] screens = Run(storage, Connect.Concat(new[] { "tap Receive Files", "tap Stop", "tap Receive Files", "tap clip1.mp4", "tap Send Files", "tap Phone B", "tap Receiver" }).ToArray());
            Assert.StartsWith("== SelectConnectedDevice ==\nConnected Device List\n", screens[8]);
            Assert.Contains("\nLast Status : Completed\nLast Sent clip1.mp4 at ", screens[9]);
            Assert.Contains("\nLast Status : Completed\nLast Received clip1.mp4 at ", screens[10]);
            // The received copy must match the original byte for byte.
            Assert.Equal(File.ReadAllBytes(Disk(storage, "Movies", "clip1.mp4")), File.ReadAllBytes(Disk(storage, "InstaShare", "clip1.mp4")));
        }

        [Fact]
        public void StreamMediaServesTheSelectedVideosUntilStopped()
        {
            // screens[5] follows Stream Media and screens[6] follows Stop. No file name is shown
            // at first because nothing has been played yet.
            string[] screens = Run(Phone.NewStorage(), Connect.Concat(new[] { "tap clip1.mp4", "tap Stream Media", "tap Stop" }).ToArray());
            Assert.Contains("\nIs Streaming : Yes\nStop\nFile Name :\nStreaming Start Time : ", screens[5]);
            Assert.Contains("\nIs Streaming : No\n", screens[6]);
            Assert.DoesNotContain("Streaming Start Time", screens[6]);
        }

        [Fact]
        public void PlayMediaPlaysEveryStreamedFileInTurn()
        {
            // The two empty commands only let time pass, at least 0.6 s each, so the player can
            // move from file 0 to file 1 before Close. screens[8] is the player and screens[11] is
            // the home page after Close.
            string output = Phone.RunHost(Phone.NewStorage(), "1080x1920",
                Connect.Concat(new[] { "tap clip1.mp4", "tap clip2.mp4", "tap Stream Media", "tap Play Media", "tap Phone B", "", "", "tap Close" }).ToArray());
            string[] screens = Phone.Screens(output).ToArray();
            Assert.StartsWith("== MyMediaPlayer ==\nClose\nNext\nPrev", screens[8]);
            // The player fetches from the phone's own server on 8088 in selection order; the byte
            // counts match clip1 (3000) and clip2 (5000).
            Assert.Contains("[video] played http://127.0.0.1:8088/file/0 (3000 bytes)", output);
            Assert.Contains("[video] played http://127.0.0.1:8088/file/1 (5000 bytes)", output);
            Assert.StartsWith("== WifiDirectMenuButtons ==", screens[11]);
        }

        [Fact]
        public void HelpAndFaqShowsAndHidesAnAnswer()
        {
            string[] screens = Run(Phone.NewStorage(), "tap Help and FAQ", "tap How to receive Files?", "tap How to receive Files?");
            Assert.StartsWith("== HelpAndQAPage ==\n[menu] Home | Help and FAQ | About\nHow to Connect to Other Devices running InstaShare?\n", screens[1]);
            // With every answer hidden, the page is 12 lines. Comparing screens[3] with screens[1]
            // shows that the second tap hides the answer again.
            Assert.Equal(12, screens[1].Trim().Split('\n').Length);
            Assert.Contains("\nHow to receive Files?\nAssuming you are connected to source device.", screens[2]);
            Assert.Equal(screens[1].Trim(), screens[3].Trim());
        }

        [Fact]
        public void AboutOpensTheWebsiteAndThePolicies()
        {
            // The trailing spaces are part of the policy link texts as tapped. Learn more opens
            // the browser without printing a new screen, so its "[browser]" line ends up in
            // screens[1], the About page.
            string[] screens = Run(Phone.NewStorage(), "tap About", "tap Learn more", "tap Privacy Policy ", "back", "tap Terms and Conditions ");
            Assert.Contains("\nStart Sharing Now\nInstaShare is a application", screens[1]);
            Assert.Contains("[browser] https://www.prirador.com", screens[1]);
            Assert.StartsWith("== PrivacyPolicy ==", screens[3]);
            Assert.Contains("[web] https://privacy.example/Instashare/PrivacyPolicy.html", screens[2]);
            Assert.StartsWith("== AboutPage ==", screens[4]);
            Assert.StartsWith("== TermsAndConditions ==", screens[5]);
        }
    }
}
