/*
 * Shows one of four tab contents at a time under a row of tab header labels. A tap on a header
 * finds its index and passes it to ShowSelection, which swaps the header styles, fades out and
 * hides the previous content, then shows and fades in the new one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;
using InstaShare.ViewModels;
using InstaShare.Models;

namespace InstaShare.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsSection : ContentView
    {

        /// <summary>
        /// Headers and contents are paired by position, so the Add order in the constructor must
        /// match between both lists.
        /// </summary>
        private List<Label> tabHeaders = new List<Label>();
        private List<VisualElement> tabContents = new List<VisualElement>();
        /// <summary>
        /// Starts at 0, so the first tab counts as selected before any tap.
        /// </summary>
        private int selectionIndex;
        private WifiDirectMenuButtonViewModel wifiDirectMenuButtonViewModel;
        public static DetailsSection detailSection;

        public DetailsSection()
        {
            InitializeComponent();
            tabHeaders.Add(ConnectionTab);
            tabHeaders.Add(ReceiverTab);
            tabHeaders.Add(SenderTab);
            tabHeaders.Add(StreamTab);

    

            tabContents.Add(ConnectionContent);
            tabContents.Add(ReceiverContent);
            tabContents.Add(SenderContent);
            tabContents.Add(StreamContent);

            // Holds the most recently constructed instance.
            detailSection = this;

        }

        public async Task ShowSelection(int newTab)
        {
            // Reselecting the visible tab returns early instead of fading it out.
            if (newTab == selectionIndex)
                return;

            Label newTabSelected = tabHeaders[newTab];
            int lastTab = selectionIndex;
            selectionIndex = newTab;

            //graphic selection
            Style styleUnselected = (Style)Application.Current.Resources["TabLabel"];
            Style styleSelected = (Style)Application.Current.Resources["SelectedTabLabel"];

            tabHeaders[lastTab].Style = styleUnselected;
            newTabSelected.Style = styleSelected;

            //hidde old tab by fedeing it and making it collapsed (no rendering)
            await tabContents[lastTab].FadeTo(0, 250);
            // Hidden only after the 250 ms fade completes.
            tabContents[lastTab].IsVisible = false;

            //show new tab by fading it and making it visible
            tabContents[newTab].IsVisible = true;
            tabContents[newTab].FadeTo(1, 250);

        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The tapped label's position in tabHeaders is the tab index.
            int tabNo = tabHeaders.IndexOf((Label)sender);
            await ShowSelection(tabNo);
        }


    }
}
