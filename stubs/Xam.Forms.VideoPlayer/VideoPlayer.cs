// Stand-in for Xam.Forms.VideoPlayer (not served here): playing reads the stream of the source's URI to its end
// on a background task, tells the host what it played ("[video] ..."), then raises PlayCompletion. Nothing is shown.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xam.Forms.VideoPlayer
{
    public enum VideoStatus { NotReady, Playing, Paused }

    public abstract class VideoSource { }

    public class UriVideoSource : VideoSource
    {
        public string Uri { get; set; }
    }

    public class VideoPlayer : View
    {
        VideoSource source;
        VideoStatus status;
        bool buffering;
        CancellationTokenSource playing;

        public event EventHandler PlayCompletion;

        // Setting a source plays it.
        public VideoSource Source
        {
            get => source;
            set { source = value; if (value != null) Play(); }
        }

        public VideoStatus Status { get => status; private set { status = value; OnPropertyChanged(); } }
        public bool IsBuffering { get => buffering; private set { buffering = value; OnPropertyChanged(); } }

        public void Play()
        {
            lock (this)
            {
                if (playing != null || !(source is UriVideoSource s)) return;
                var cts = playing = new CancellationTokenSource();
                Status = VideoStatus.Playing;
                Task.Run(() => Read(s.Uri, cts));
            }
        }

        public void Stop()
        {
            lock (this) { playing?.Cancel(); playing = null; }
            Status = VideoStatus.Paused;
        }

        /// <summary>
        /// Playback is only a download of the whole stream to count its bytes; unlike the real
        /// player, no video is decoded or shown.
        /// </summary>
        async Task Read(string uri, CancellationTokenSource cts)
        {
            long bytes = 0;
            string failure = null;
            IsBuffering = true;
            try
            {
                using (var http = new HttpClient())
                using (var stream = await http.GetStreamAsync(uri, cts.Token))
                {
                    var buffer = new byte[81920];
                    for (int n; (n = await stream.ReadAsync(buffer, cts.Token)) > 0;) bytes += n;
                }
            }
            catch (Exception e) { failure = e.Message; }
            IsBuffering = false;
            lock (this) { if (playing != cts) return; playing = null; } // stopped
            Status = VideoStatus.Paused;
            if (failure != null) { PhoneScreen.Show($"[video] could not play {uri}: {failure}"); return; }
            PhoneScreen.Show($"[video] played {uri} ({bytes} bytes)");
            PlayCompletion?.Invoke(this, EventArgs.Empty);
        }
    }
}
