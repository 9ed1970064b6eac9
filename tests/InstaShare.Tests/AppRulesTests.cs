/*
 * Checks the app rules that the host's screens depend on: which extensions count as streamable
 * video, how screen width picks a resolution type, the alerts the home page buttons raise when
 * their conditions are not met, how fast the connect status command returns, and where received
 * files go. The Phone fixture, shared through the "Phone" collection, keeps one app loaded in this
 * process. The tests set fields of the same Global singleton the app reads and put back the fields
 * they changed in finally blocks, so later tests in the collection start from a known state.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AndroidHost;
using InstaShare.Models;
using Xamarin.Forms;
using Xunit;

namespace InstaShare.Tests
{
    /// <summary>
    /// IsValidExtension is static and needs no loaded app, so this class stays outside the Phone
    /// collection.
    /// </summary>
    public class GlobalTests
    {
        /// <summary>
        /// The cases show that the check ignores case (".MP4" passes), turns down an empty
        /// extension, and treats audio and image extensions as not streamable.
        /// </summary>
        [Theory]
        [InlineData(".mp4", true)]
        [InlineData(".avi", true)]
        [InlineData(".aov", true)]
        [InlineData(".mpeg", true)]
        [InlineData(".MP4", true)]
        [InlineData(".mp3", false)]
        [InlineData(".jpg", false)]
        [InlineData("", false)]
        public void IsValidExtensionTakesTheStreamableVideos(string extension, bool valid)
        {
            Assert.Equal(valid, Global.IsValidExtension(extension));
        }
    }

    /// <summary>
    /// Joining the "Phone" collection gets the shared Phone fixture injected and keeps these tests
    /// from running at the same time as the others that use the fixed ports and the singleton.
    /// </summary>
    [Collection("Phone")]
    public class AppRulesTests
    {
        readonly Phone phone;
        /// <summary>
        /// This is the instance the running app reads, so assigning its fields here changes what
        /// the app's pages see.
        /// </summary>
        readonly Global global = Global.getInstance();

        public AppRulesTests(Phone phone)
        {
            this.phone = phone;
        }

        /// <summary>
        /// The pairs sit on each side of every boundary (719/720, 959/960, 1439/1440), so a
        /// threshold that moves by one pixel fails a case; for example, 959 is still Xhdpi and 960
        /// is already Xxhdpi.
        /// </summary>
        [Theory]
        [InlineData(719, "Small")]
        [InlineData(720, "Xhdpi")]
        [InlineData(959, "Xhdpi")]
        [InlineData(960, "Xxhdpi")]
        [InlineData(1439, "Xxhdpi")]
        [InlineData(1440, "Xxxhdpi")]
        public void DeviceResolutionTypeFollowsTheScreenWidth(int width, string type)
        {
            // The display is given as WIDTHx2560 with the height held fixed, so only the width
            // varies from case to case.
            Environment.SetEnvironmentVariable("INSTASHARE_DISPLAY", width + "x2560");
            try
            {
                Assert.Equal(type, App.getDeviceResolutionType());
            }
            finally
            {
                // The variable is cleared in finally, so a failed assertion does not leave a fake
                // display for later tests in this process.
                Environment.SetEnvironmentVariable("INSTASHARE_DISPLAY", null);
            }
        }

        // taps the home page's text and answers the alert that the phone shows
        string AlertAfterTap(string text)
        {
            // Drops what was shown earlier, so an older alert cannot be taken for the one this tap
            // raises.
            phone.TakeShown();
            Assert.True(Screen.Tap(text));
            string alert = null;
            // The alert can appear after Tap returns, so the condition is polled. Each poll takes,
            // and so clears, the recorded lines, and keeps the last one that starts with "[alert]
            // ".
            Assert.True(Phone.WaitFor(() => (alert = phone.TakeShown().LastOrDefault(line => line.StartsWith("[alert] "))) != null));
            return alert;
        }

        [Fact]
        public void SendFilesWithNothingSelectedAsksForFiles()
        {
            // An empty selection is the condition this alert needs.
            global.SelectedMediaDict.Clear();
            Assert.Equal("[alert] Error: Please select one or more Files to Send. [Ok]", AlertAfterTap("Send Files"));
        }

        [Fact]
        public void ReceiveFilesWhileNotConnectedAsksToConnect()
        {
            global.isConnected = false;
            Assert.Equal("[alert] Error: Your Divice is not connected with any. Please click on Connect To connect to other devices [Ok]", AlertAfterTap("Receive Files"));
        }

        [Fact]
        public void StreamMediaTakesOnlyVideos()
        {
            string photo = Path.Combine(phone.Storage, "storage", "emulated", "0", "Pictures", "photo.jpg");
            global.SelectedMediaDict.Clear();
            // A single .jpg is selected while the phone is marked connected, so the expected alert
            // is the one that lists the accepted video extensions.
            global.SelectedMediaDict.Add(photo, new MediaAsset { Name = "photo.jpg", Path = photo, Type = MediaAssetType.Image });
            global.isConnected = true;
            try
            {
                Assert.Equal("[alert] Error: Please select only files with extension .mp4,.avi,.aov,.mpeg [Ok]", AlertAfterTap("Stream Media"));
            }
            finally
            {
                // Resets the selection and connection flag even on failure, since every test in
                // the collection shares them.
                global.SelectedMediaDict.Clear();
                global.isConnected = false;
            }
        }

        [Fact]
        public void ConnectStatusCheckDoesNotHoldTheScreen()
        {
            // The test knows the command only by its property name, ShowConnectStatus, so it reads
            // it from the home page's binding context through reflection.
            Page home = ((Shell)PhoneScreen.LoadedApplication.MainPage).CurrentPage;
            Command check = (Command)home.BindingContext.GetType().GetProperty("ShowConnectStatus").GetValue(home.BindingContext);
            Stopwatch watch = Stopwatch.StartNew();
            check.Execute(null);
            // Execute has to return within a second, so any longer work the command starts must
            // not block the caller.
            Assert.True(watch.ElapsedMilliseconds < 1000);
        }

        [Fact]
        public async Task TargetPathIsTheSetOneElseInstaShareOnTheInternalStorage()
        {
            // A target path set by the user is returned unchanged.
            global.Target_file_path = "/chosen/folder";
            Assert.Equal("/chosen/folder", await global.storageService.getTargetPath());

            // With both the chosen path and the internal storage path cleared, getTargetPath falls
            // back to an InstaShare folder under the fake storage's emulated/0 root and must also
            // create that folder.
            global.Target_file_path = null;
            global.internal_storage_path = null;
            string expected = Path.Combine(phone.Storage, "storage", "emulated", "0", "InstaShare");
            Assert.Equal(expected, await global.storageService.getTargetPath());
            Assert.True(Directory.Exists(expected));
        }
    }
}
