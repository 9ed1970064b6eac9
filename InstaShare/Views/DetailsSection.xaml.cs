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

        private List<Label> tabHeaders = new List<Label>();
        private List<VisualElement> tabContents = new List<VisualElement>();
        private int selectionIndex;
        private WifiDirectMenuButtonViewModel wifiDirectMenuButtonViewModel;
        public static DetailsSection detailSection;

        public DetailsSection()
        {
            InitializeComponent();
            tabHeaders.Add(InfoTab);
            tabHeaders.Add(CastTab);
            tabHeaders.Add(NewsTab);
            tabHeaders.Add(CriticsTab);

    

            tabContents.Add(InfoContent);
            tabContents.Add(CastContent);
            tabContents.Add(NewsContent);
            tabContents.Add(CriticsContent);

            detailSection = this;

        }

        public async Task ShowSelection(int newTab)
        {
            if (newTab == selectionIndex)
                return;

            Label newTabSelected = tabHeaders[newTab];

            //graphic selection
            Style styleSelected = (Style)Application.Current.Resources["TabLabel"];
            Style styleUnselected = (Style)Application.Current.Resources["SelectedTabLabel"];

            tabHeaders[selectionIndex].Style = styleSelected;
            newTabSelected.Style = styleUnselected;

            //hidde old tab by fedeing it and making it collapsed (no rendering)
            await tabContents[selectionIndex].FadeTo(0, 250);
            tabContents[selectionIndex].IsVisible = false;

            //show new tab by fading it and making it visible
            tabContents[newTab].IsVisible = true;
            tabContents[newTab].FadeTo(1, 250);
            selectionIndex = newTab;

        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            int tabNo = tabHeaders.IndexOf((Label)sender);
            await ShowSelection(tabNo);
        }


    }
}
