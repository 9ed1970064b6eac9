using DLToolkit.Forms.Controls;
using InstaShare.Models;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xam.Forms.VideoPlayer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyMediaPlayer : PopupPage
    {
        public MyMediaPlayer()
        {
            InitializeComponent();

            var globalVar = Global.getInstance();
            // Each opening of the popup resets the shared index, so playback always starts from
            // item 0.
            globalVar.currentMediaIndex = 0;
            String mediaUri = "http://" + globalVar.selectedVideoStreamingDevice.DeviceIpAddress + ":8088/file/" + globalVar.currentMediaIndex;
            UriVideoSource track = new UriVideoSource { Uri = mediaUri };
            videoPlayer.Source = track;
        }

        async void CloseButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // Stopping before popping the page keeps playback from continuing once the popup is
            // dismissed.
            videoPlayer.Stop();
            await PopupNavigation.PopAsync(true);
        }

        async void NextButton_Clicked(System.Object sender, System.EventArgs e)
        {
            var globalVar = Global.getInstance();

            if (globalVar.httpClientService.isNextMedia())
            {
                // The URL uses index + 1 but the shared index is only incremented after the new
                // source is set, so a skipped branch leaves it unchanged.
                String mediaUri = "http://" + globalVar.selectedVideoStreamingDevice.DeviceIpAddress + ":8088/file/" + (globalVar.currentMediaIndex + 1);
                videoPlayer.Stop();
                UriVideoSource track = new UriVideoSource { Uri = mediaUri };
                videoPlayer.Source = track;
                globalVar.currentMediaIndex = globalVar.currentMediaIndex + 1;
                videoPlayer.Play();
            }
        }

        async void PrevButton_Clicked(System.Object sender, System.EventArgs e)
        {
            var globalVar = Global.getInstance();
            // This guard keeps the index from going below 0. For example, at index 2 the player
            // loads .../file/1 and the index becomes 1.
            if (globalVar.currentMediaIndex > 0)
            {
                String mediaUri = "http://" + globalVar.selectedVideoStreamingDevice.DeviceIpAddress + ":8088/file/" + (globalVar.currentMediaIndex - 1);
                videoPlayer.Stop();
                UriVideoSource track = new UriVideoSource { Uri = mediaUri };
                videoPlayer.Source = track;
                globalVar.currentMediaIndex = globalVar.currentMediaIndex - 1;
                videoPlayer.Play();
            }
        }

        /// <summary>
        /// Runs when a track ends, advancing exactly like NextButton_Clicked.
        /// </summary>
        void videoPlayer_PlayCompletion(object sender, System.EventArgs e)
        {
            var globalVar = Global.getInstance();
            if (globalVar.httpClientService.isNextMedia())
            {
                String mediaUri = "http://" + globalVar.selectedVideoStreamingDevice.DeviceIpAddress + ":8088/file/" + (globalVar.currentMediaIndex + 1);
                videoPlayer.Stop();
                UriVideoSource track = new UriVideoSource { Uri = mediaUri };
                videoPlayer.Source = track;
                globalVar.currentMediaIndex = globalVar.currentMediaIndex + 1;
                videoPlayer.Play();
            }
            else
            {
                // With no further item reported, playback stops and the index stays on the last
                // item.
                videoPlayer.Stop();
            }
        }
    }
}
