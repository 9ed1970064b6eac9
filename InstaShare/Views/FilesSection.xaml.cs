/*
 * Shows a three-tab view for videos, images and audio, where each header label is paired by list
 * index with a content element. Tapping a header looks up its index, restyles the old and new
 * headers, and cross-fades to the matching content. The constructor stores the instance in a
 * static field and keeps the shared Global object, whose popup page the selected-items button
 * pushes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using InstaShare.Services;
using InstaShare.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilesSection : ContentView
    {
        private List<Label> tabHeaders = new List<Label>();
        private List<VisualElement> tabContents = new List<VisualElement>();
        /// <summary>
        /// Starts at 0, so the videos tab counts as selected and ShowSelection(0) does nothing.
        /// </summary>
        int selectionIndex = 0;

        WifiDirectMenuButtonViewModel wifiDirectMenuButtonViewModel;
        public static FilesSection fileSection;
        IMediaService _mediaService;
        FilesSectionViewModel videoModel;

        InstaShare.Models.Global v_global;

        public FilesSection()
        {
      
            InitializeComponent();

            tabHeaders.Add(VideosTab);
            tabHeaders.Add(ImagesTab);
            tabHeaders.Add(AudioTab);

            tabContents.Add(VideosContent);
            tabContents.Add(ImagesContent);
            tabContents.Add(AudioContent);

            fileSection = this;

            v_global = InstaShare.Models.Global.getInstance();
     
        }

        public async Task ShowSelection(int newTab)
        {
   
            if (newTab == selectionIndex) return;

            var newHeader = tabHeaders[newTab];
            // The old index is kept before selectionIndex is overwritten, so the previous header
            // and content can still be reset.
            var lastTab = selectionIndex;
            selectionIndex = newTab;

            var headerStyle = (Style)Xamarin.Forms.Application.Current.Resources["FileSectionHeaderTabLabel"];
            var selectedHeaderStyle = (Style)Xamarin.Forms.Application.Current.Resources["FileSectionHeaderSelectedTabLabel"];

            // hide current tab header
            tabHeaders[lastTab].Style = headerStyle;
            newHeader.Style = selectedHeaderStyle;

            // switch tab content visibility
            await tabContents[lastTab].FadeTo(0, 250);
            tabContents[lastTab].IsVisible = false;
            tabContents[newTab].IsVisible = true;
            tabContents[newTab].FadeTo(1, 250);
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {

            var header = (Label)sender;
            // The sender is the tapped header label, and its position in tabHeaders picks the
            // matching content.
            var tappedTabHeaderIndex = tabHeaders.IndexOf(header);

            await ShowSelection(tappedTabHeaderIndex);


        }

        async void SelectedItems_Clicked(object sender,EventArgs e)
        {
            // Shows the popup page held on the shared Global instance.
            await Rg.Plugins.Popup.Services.PopupNavigation.PushAsync(v_global.selectedItemPopupPage);
        }
    }
}
