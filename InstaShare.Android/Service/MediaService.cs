/*
 * Scans external storage recursively for files of one media kind. It raises that kind's event once
 * per file, with a MediaAsset. The work runs synchronously and returns an already completed task,
 * so every event has fired on the caller's thread before the caller can await.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using InstaShare.Models;
using InstaShare.Services;

namespace InstaShare.Droid.Service
{
    /**
     * MediaService lists the videos, images and audio files of the phone's storage.
     */
    public class MediaService : IMediaService
    {
        static readonly string[] videoExtensions = { ".mp4", ".avi", ".aov", ".mpeg", ".mkv", ".3gp" };
        static readonly string[] imageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp" };
        static readonly string[] audioExtensions = { ".mp3", ".wav", ".aac", ".m4a", ".ogg", ".flac" };

        public event EventHandler<MediaEventArgs> OnMediaAssetLoaded;
        public event EventHandler<MediaEventArgs> OnVideoAssetLoaded;
        public event EventHandler<MediaEventArgs> OnImageAssetLoaded;
        public event EventHandler<MediaEventArgs> OnAudioAssetLoaded;

        public Task RetrieveMediaAssetsAsync(string media_type)
        {
            // "Videos" and "Images" pick those lists; any other value, null included, gives audio.
            string[] extensions = media_type == "Videos" ? videoExtensions : media_type == "Images" ? imageExtensions : audioExtensions;
            MediaAssetType type = media_type == "Videos" ? MediaAssetType.Video : media_type == "Images" ? MediaAssetType.Image : MediaAssetType.Audio;
            // Subscribers are read once here, so a handler added during the scan gets nothing.
            EventHandler<MediaEventArgs> loaded = type == MediaAssetType.Video ? OnVideoAssetLoaded : type == MediaAssetType.Image ? OnImageAssetLoaded : OnAudioAssetLoaded;
            string root = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
            if (!Directory.Exists(root))
            {
                return Task.CompletedTask;
            }
            // IgnoreInaccessible skips unreadable folders instead of throwing, and
            // AttributesToSkip = 0 keeps hidden and system files that the default would skip.
            string[] files = Directory.GetFiles(root, "*", new EnumerationOptions { RecurseSubdirectories = true, IgnoreInaccessible = true, AttributesToSkip = 0 });
            // Ordinal sort orders full paths by character code, so "B.mp4" comes before "a.mp4" in
            // the same folder.
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                // Lower-casing lets ".MP4" match; a file without an extension gives "" and is
                // skipped.
                if (Array.IndexOf(extensions, Path.GetExtension(file).ToLowerInvariant()) < 0)
                {
                    continue;
                }
                // Size is kilobytes with at most one decimal: 1536 bytes gives "1.5 KB", 1024
                // gives "1 KB", 100 gives "0.1 KB". Only images use the file as their preview, and
                // Index stays 0.
                MediaAsset asset = new MediaAsset
                {
                    Name = Path.GetFileName(file),
                    Path = file,
                    PreviewPath = type == MediaAssetType.Image ? file : null,
                    Size = (new FileInfo(file).Length / 1024.0).ToString("0.#") + " KB",
                    Type = type
                };
                loaded?.Invoke(this, new MediaEventArgs(asset));
            }
            return Task.CompletedTask;
        }
    }
}
