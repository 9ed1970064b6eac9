/*
 * Contract MediaService implements: RetrieveMediaAssetsAsync reports each file it finds through
 * the per-type loaded events.
 */
using System;
using System.Threading.Tasks;
using InstaShare.Models;

namespace InstaShare.Services
{
    public interface IMediaService
    {
        event EventHandler<MediaEventArgs> OnMediaAssetLoaded;
        event EventHandler<MediaEventArgs> OnVideoAssetLoaded;
        event EventHandler<MediaEventArgs> OnImageAssetLoaded;
        event EventHandler<MediaEventArgs> OnAudioAssetLoaded;

        Task RetrieveMediaAssetsAsync(string media_type);
    }
}
