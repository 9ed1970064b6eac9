/*
 * Gathers the video, image and audio assets reported by the media service into three bindable
 * collections, and tracks which of them the user has selected. The constructor subscribes to the
 * service's load events before it starts the three loads, so each reported asset is appended to
 * the matching collection with its position stored in Index. A tap toggles an asset in Global's
 * SelectedMediaDict, keyed by path. The popup page's CLEAR action uses the stored Index to find an
 * asset and unmark it. After either change, SelectedItemsBtnTxt is reset to the dictionary's
 * count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using Xamarin.Forms;


using InstaShare.Models;
using InstaShare.Services;

namespace InstaShare.ViewModels
{
    public class FilesSectionViewModel : BaseViewModel
    {
      

        IMediaService _mediaService;
  
        public ObservableCollection<MediaAsset> VideoMediaAssets { get; set; }
        public ObservableCollection<MediaAsset> ImageMediaAssets { get; set; }
        public ObservableCollection<MediaAsset> AudioMediaAssets { get; set; }
        public Command ItemTappedCommand { get; set; }
       
        string _selectedItemsBtnTxt;
        public string SelectedItemsBtnTxt { get => _selectedItemsBtnTxt; set => SetProperty(ref _selectedItemsBtnTxt, value); }
        /// <summary>
        /// Object from Global.getInstance() that holds the media service, the selection dictionary
        /// and the popup page this view model works with.
        /// </summary>
        Global v_global;
        public FilesSectionViewModel()
        {
            v_global = Global.getInstance();

            ItemTappedCommand = new Command<MediaAsset>(OnItemTapped);
            this.VideoMediaAssets = new ObservableCollection<MediaAsset>();
            this.ImageMediaAssets = new ObservableCollection<MediaAsset>();
            this.AudioMediaAssets = new ObservableCollection<MediaAsset>();

            // Only the video collection is registered, so Xamarin.Forms reaches it through
            // ObservableCollectionCallback, under a lock on the collection.
            BindingBase.EnableCollectionSynchronization(this.VideoMediaAssets, null, ObservableCollectionCallback);

            // Handlers are attached before the loads below start, so assets reported during
            // loading are not missed.
            v_global.mediaService.OnMediaAssetLoaded += this.OnMediaAssetLoaded;
            v_global.mediaService.OnVideoAssetLoaded += this.OnVideoAssetLoadedAction;
            v_global.mediaService.OnImageAssetLoaded += this.OnImageAssetLoadedAction;
            v_global.mediaService.OnAudioAssetLoaded += this.OnAudioAssetLoadedAction;

            // Creates a new popup page and stores it on Global, replacing any earlier reference,
            // then listens for its actions.
            v_global.selectedItemPopupPage = new Views.SelectedItemsPopupPage();
            v_global.selectedItemPopupPage.OnSelectedFilesPopupActionEvent += this.OnSeletedFilesAction;

            this.SelectedItemsBtnTxt = "0";

            // These calls are not awaited, so the constructor can return before the service has
            // finished reporting assets through the events above.
            this.LoadMediaAssets("Videos");
            this.LoadMediaAssets("Images");
            this.LoadMediaAssets("Audio");
        }

        private void OnSeletedFilesAction(object sender, SelectedFilesPopupActionEventArgs e)
        {

            // Only CLEAR actions with a non-negative index are handled. The index is the position
            // the asset got from its load handler, and mediaType picks the collection. An unknown
            // media type leaves every flag untouched but still refreshes the count.
            if( e.action == "CLEAR" && e.index >= 0 )
            {
                if( e.mediaType == "Video" )
                {
                    VideoMediaAssets[e.index].IsSelected = false;
                }
                else if (e.mediaType == "Image")
                {
                    ImageMediaAssets[e.index].IsSelected = false;
                }
                else if (e.mediaType == "Audio")
                {
                    AudioMediaAssets[e.index].IsSelected = false;
                }
                // The count is read from SelectedMediaDict, so it shows whatever entries remain
                // there after the popup's action.
                this.SelectedItemsBtnTxt = v_global.SelectedMediaDict.Count.ToString();
            }
                    
        }

        /*
         * Tap event for Media Items
         * 
         * If Item is selected one more time its deselected
         * 
         * 
         */
        async void OnItemTapped(MediaAsset mediaAsset)
        {
            v_global = Global.getInstance();   
            // Selection is toggled by path. For example, with 2 assets selected, tapping a new one
            // sets the text to "3", and tapping one of the selected ones sets it to "1".
            if (v_global.SelectedMediaDict.ContainsKey(mediaAsset.Path))
            {
                v_global.SelectedMediaDict.Remove(mediaAsset.Path);
                mediaAsset.IsSelected = false; 

            }
            else
            {
                // Because the key is Path, two assets with the same path share one entry; the
                // ContainsKey check keeps Add from meeting a duplicate key.
                v_global.SelectedMediaDict.Add(mediaAsset.Path, mediaAsset);
                mediaAsset.IsSelected = true;
            }

           
            this.SelectedItemsBtnTxt = v_global.SelectedMediaDict.Count.ToString();
          
        }
        /// <summary>
        /// Xamarin.Forms calls this whenever it reads or writes the registered collection, and the
        /// access runs while a lock on the collection object is held.
        /// </summary>
        void ObservableCollectionCallback(IEnumerable collection, object context, Action accessMethod, bool writeAccess)
        {
        
            lock (collection)
            {
                if (accessMethod == null)
                    return;

                // Invoke the access method we passed into this method
                accessMethod();
            }
        }

        void OnMediaAssetLoaded(object sender, MediaEventArgs e)
        {


            // Only images are forwarded from this general event; other types are ignored by this
            // handler.
            if (e.Media.Type == MediaAssetType.Image)
            {
                this.OnImageAssetLoadedAction(sender, e);
            }

        }

        void OnVideoAssetLoadedAction(object sender, MediaEventArgs e)
        {
            if (e.Media.Type == MediaAssetType.Video)
            {
                // Index is set to the current count before inserting at that position, so the
                // asset is appended and Index equals its position. An empty list gives 0, and the
                // next asset gets 1. OnSeletedFilesAction relies on this to find the asset.
                e.Media.Index = this.VideoMediaAssets.Count;
                this.VideoMediaAssets.Insert(e.Media.Index, e.Media);
            }
        }
        void OnImageAssetLoadedAction(object sender, MediaEventArgs e)
        {
            if (e.Media.Type == MediaAssetType.Image)
            {
                // Same append-and-index scheme as for videos.
                e.Media.Index = this.ImageMediaAssets.Count;
                this.ImageMediaAssets.Insert(e.Media.Index, e.Media);
            }
        }

        void OnAudioAssetLoadedAction(object sender, MediaEventArgs e)
        {
            if (e.Media.Type == MediaAssetType.Audio)
            {
                // Same append-and-index scheme as for videos.
                e.Media.Index = this.AudioMediaAssets.Count;
                this.AudioMediaAssets.Insert(e.Media.Index, e.Media);
            }
        }

        /// <summary>
        /// Asks the service to load one media type; results arrive through the events subscribed in
        /// the constructor, not as a return value.
        /// </summary>
        private async Task LoadMediaAssets(string media_type)
        {
            Global v_global = Global.getInstance();
            try
            {

                // Only cancellation is caught and logged; any other exception stays in the
                // returned task.
                await v_global.mediaService.RetrieveMediaAssetsAsync(media_type);
            }
            catch (TaskCanceledException)
            {
                // Task was cancelled
                Console.WriteLine("Task was cancelled");
            }
        }
    }
}
