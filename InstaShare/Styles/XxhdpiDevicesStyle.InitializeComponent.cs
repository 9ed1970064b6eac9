/*
 * Builds named Xamarin.Forms styles with fixed sizes, fonts, colors and spacing, and adds each to
 * this resource dictionary under a string key.
 */
using Xamarin.Forms;

namespace InstaShare.Styles
{
    public partial class XxhdpiDevicesStyle : ResourceDictionary
    {
        void InitializeComponent()
        {
            var homePageFileSectionStacklayout = new Style(typeof(StackLayout));
            homePageFileSectionStacklayout.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 600d });
            Add("HomePageFileSectionStacklayout", homePageFileSectionStacklayout);

            var fileSectionHeaderSelectedTabLabel = new Style(typeof(Label));
            fileSectionHeaderSelectedTabLabel.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = GetStaticResource("BoldFont") });
            fileSectionHeaderSelectedTabLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            fileSectionHeaderSelectedTabLabel.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = GetStaticResource("MainTextColor") });
            fileSectionHeaderSelectedTabLabel.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Orange });
            fileSectionHeaderSelectedTabLabel.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 30d });
            Add("FileSectionHeaderSelectedTabLabel", fileSectionHeaderSelectedTabLabel);

            var fileSectionHeaderTabLabel = new Style(typeof(Label));
            fileSectionHeaderTabLabel.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = GetStaticResource("RegularFont") });
            fileSectionHeaderTabLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            fileSectionHeaderTabLabel.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = GetStaticResource("SubTextColor") });
            fileSectionHeaderTabLabel.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 30d });
            Add("FileSectionHeaderTabLabel", fileSectionHeaderTabLabel);

            var fileSectionHeaderButton = new Style(typeof(Button));
            fileSectionHeaderButton.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
            fileSectionHeaderButton.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 40d });
            fileSectionHeaderButton.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 20 });
            fileSectionHeaderButton.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Micro, typeof(Button)) });
            Add("FileSectionHeaderButton", fileSectionHeaderButton);

            var fileSectionVideoImage = new Style(typeof(Image));
            fileSectionVideoImage.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 100d });
            fileSectionVideoImage.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 100d });
            Add("FileSectionVideoImage", fileSectionVideoImage);

            var fileSectionVideoLabel = new Style(typeof(Label));
            fileSectionVideoLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            fileSectionVideoLabel.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            Add("FileSectionVideoLabel", fileSectionVideoLabel);

            var fileSectionImage = new Style(typeof(Image));
            fileSectionImage.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 120d });
            fileSectionImage.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 100d });
            Add("FileSectionImage", fileSectionImage);

            var fileSectionAudioImage = new Style(typeof(Image));
            fileSectionAudioImage.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 60d });
            fileSectionAudioImage.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 60d });
            Add("FileSectionAudioImage", fileSectionAudioImage);

            var fileSectionAudioLabel = new Style(typeof(Label));
            fileSectionAudioLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            fileSectionAudioLabel.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            Add("FileSectionAudioLabel", fileSectionAudioLabel);

            var detailSectionHeaderSelectedTabLabel = new Style(typeof(Label));
            detailSectionHeaderSelectedTabLabel.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = GetStaticResource("BoldFont") });
            detailSectionHeaderSelectedTabLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            detailSectionHeaderSelectedTabLabel.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = GetStaticResource("MainTextColor") });
            detailSectionHeaderSelectedTabLabel.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Orange });
            detailSectionHeaderSelectedTabLabel.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 20d });
            Add("DetailSectionHeaderSelectedTabLabel", detailSectionHeaderSelectedTabLabel);

            var detailSectionHeaderTabLabel = new Style(typeof(Label));
            detailSectionHeaderTabLabel.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = GetStaticResource("RegularFont") });
            detailSectionHeaderTabLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            detailSectionHeaderTabLabel.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = GetStaticResource("SubTextColor") });
            detailSectionHeaderTabLabel.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 20d });
            Add("DetailSectionHeaderTabLabel", detailSectionHeaderTabLabel);

            var detailSectionConnectionContentLabel = new Style(typeof(Label));
            detailSectionConnectionContentLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) });
            detailSectionConnectionContentLabel.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.None });
            detailSectionConnectionContentLabel.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(5d, 0d, 0d, 0d) });
            Add("DetailSectionConnectionContentLabel", detailSectionConnectionContentLabel);

            var detailSectionReceiverContentLabel = new Style(typeof(Label));
            detailSectionReceiverContentLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) });
            detailSectionReceiverContentLabel.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.None });
            detailSectionReceiverContentLabel.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(5d, 0d, 0d, 0d) });
            Add("DetailSectionReceiverContentLabel", detailSectionReceiverContentLabel);

            var detailSectionReceiverContentbutton = new Style(typeof(Button));
            detailSectionReceiverContentbutton.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 30d });
            detailSectionReceiverContentbutton.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 60d });
            detailSectionReceiverContentbutton.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 4 });
            detailSectionReceiverContentbutton.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = 8d });
            Add("DetailSectionReceiverContentbutton", detailSectionReceiverContentbutton);

            var detailSectionSenderContentLabel = new Style(typeof(Label));
            detailSectionSenderContentLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) });
            detailSectionSenderContentLabel.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.None });
            detailSectionSenderContentLabel.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(5d, 0d, 0d, 0d) });
            Add("DetailSectionSenderContentLabel", detailSectionSenderContentLabel);

            var detailSectionSenderContentbutton = new Style(typeof(Button));
            detailSectionSenderContentbutton.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 30d });
            detailSectionSenderContentbutton.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 60d });
            detailSectionSenderContentbutton.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 4 });
            detailSectionSenderContentbutton.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = 8d });
            Add("DetailSectionSenderContentbutton", detailSectionSenderContentbutton);

            var detailSectionStreamContentLabel = new Style(typeof(Label));
            detailSectionStreamContentLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) });
            detailSectionStreamContentLabel.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.None });
            detailSectionStreamContentLabel.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(5d, 0d, 0d, 0d) });
            Add("DetailSectionStreamContentLabel", detailSectionStreamContentLabel);

            var detailSectionStreamContentbutton = new Style(typeof(Button));
            detailSectionStreamContentbutton.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 30d });
            detailSectionStreamContentbutton.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 60d });
            detailSectionStreamContentbutton.Setters.Add(new Setter { Property = Button.CornerRadiusProperty, Value = 4 });
            detailSectionStreamContentbutton.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = 8d });
            Add("DetailSectionStreamContentbutton", detailSectionStreamContentbutton);

            var bottomSheetPullerBox = new Style(typeof(BoxView));
            bottomSheetPullerBox.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 8d });
            bottomSheetPullerBox.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 50d });
            bottomSheetPullerBox.Setters.Add(new Setter { Property = BoxView.CornerRadiusProperty, Value = new CornerRadius(2d) });
            Add("BottomSheetPullerBox", bottomSheetPullerBox);

            var bsConnectDisconnectStackLayout = new Style(typeof(StackLayout));
            bsConnectDisconnectStackLayout.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 90d });
            Add("BSConnectDisconnectStackLayout", bsConnectDisconnectStackLayout);

            var bsConnectDisconnectGrid = new Style(typeof(Grid));
            bsConnectDisconnectGrid.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 90d });
            bsConnectDisconnectGrid.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0d, 0d, 0d, 0d) });
            bsConnectDisconnectGrid.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
            bsConnectDisconnectGrid.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0d });
            Add("BSConnectDisconnectGrid", bsConnectDisconnectGrid);

            var bsConnectDisconnectImage = new Style(typeof(ImageButton));
            bsConnectDisconnectImage.Setters.Add(new Setter { Property = ImageButton.PaddingProperty, Value = new Thickness(15d, 15d, 15d, 15d) });
            Add("BSConnectDisconnectImage", bsConnectDisconnectImage);

            var bsConnectDisconnectLabel = new Style(typeof(Label));
            bsConnectDisconnectLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 12d });
            bsConnectDisconnectLabel.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            bsConnectDisconnectLabel.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d, 10d, 0d, 0d) });
            Add("BSConnectDisconnectLabel", bsConnectDisconnectLabel);

            var activityStackLayout = new Style(typeof(StackLayout));
            activityStackLayout.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 150d });
            activityStackLayout.Setters.Add(new Setter { Property = StackLayout.SpacingProperty, Value = 5d });
            activityStackLayout.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(5d) });
            Add("ActivityStackLayout", activityStackLayout);

            var activityButtonsGrid = new Style(typeof(Grid));
            activityButtonsGrid.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 150d });
            activityButtonsGrid.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0d, 0d, 0d, 0d) });
            activityButtonsGrid.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0.1d });
            activityButtonsGrid.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 0.1d });
            activityButtonsGrid.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0.5d, 0.5d, 0.5d, 0.5d) });
            Add("ActivityButtonsGrid", activityButtonsGrid);

            var activityButtonsImage = new Style(typeof(Image));
            activityButtonsImage.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            activityButtonsImage.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.EndAndExpand });
            activityButtonsImage.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 30d });
            activityButtonsImage.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 30d });
            Add("ActivityButtonsImage", activityButtonsImage);

            var activityButtonsLabel = new Style(typeof(Label));
            activityButtonsLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 10d });
            activityButtonsLabel.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.None });
            activityButtonsLabel.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d, 0d, 0d, 0d) });
            activityButtonsLabel.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.End });
            activityButtonsLabel.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            Add("ActivityButtonsLabel", activityButtonsLabel);

            var flyoutHeaderImage = new Style(typeof(Image));
            flyoutHeaderImage.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            flyoutHeaderImage.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 300d });
            flyoutHeaderImage.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.6d });
            Add("FlyoutHeaderImage", flyoutHeaderImage);

            var flyoutHeaderLabel = new Style(typeof(Label));
            flyoutHeaderLabel.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            flyoutHeaderLabel.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            flyoutHeaderLabel.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            Add("FlyoutHeaderLabel", flyoutHeaderLabel);

            var findAndConnectHeaderLabel = new Style(typeof(Label));
            findAndConnectHeaderLabel.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            findAndConnectHeaderLabel.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            findAndConnectHeaderLabel.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            findAndConnectHeaderLabel.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            findAndConnectHeaderLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) });
            Add("FindAndConnectHeaderLabel", findAndConnectHeaderLabel);

            var findAndConnectDataLabel = new Style(typeof(Label));
            findAndConnectDataLabel.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.None });
            findAndConnectDataLabel.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            findAndConnectDataLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) });
            Add("FindAndConnectDataLabel", findAndConnectDataLabel);

            var findAndConnectButton = new Style(typeof(Button));
            findAndConnectButton.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Button)) });
            Add("FindAndConnectButton", findAndConnectButton);

            var findAndConnectCollectionView = new Style(typeof(CollectionView));
            findAndConnectCollectionView.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 200d });
            Add("findAndConnectCollectionView", findAndConnectCollectionView);

            var selectDeviceHeaderLabel = new Style(typeof(Label));
            selectDeviceHeaderLabel.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            selectDeviceHeaderLabel.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            selectDeviceHeaderLabel.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            selectDeviceHeaderLabel.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            selectDeviceHeaderLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) });
            Add("SelectDeviceHeaderLabel", selectDeviceHeaderLabel);

            var selectDeviceDataLabel = new Style(typeof(Label));
            selectDeviceDataLabel.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.None });
            selectDeviceDataLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) });
            Add("SelectDeviceDataLabel", selectDeviceDataLabel);

            var selectDeviceCollectionView = new Style(typeof(CollectionView));
            selectDeviceCollectionView.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 200d });
            Add("SelectDeviceCollectionView", selectDeviceCollectionView);

            var selectedItemsHeaderLabel = new Style(typeof(Label));
            selectedItemsHeaderLabel.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            selectedItemsHeaderLabel.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            selectedItemsHeaderLabel.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
            selectedItemsHeaderLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) });
            Add("SelectedItemsHeaderLabel", selectedItemsHeaderLabel);

            var selectedItemsListView = new Style(typeof(ListView));
            selectedItemsListView.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 200d });
            Add("SelectedItemsListView", selectedItemsListView);

            var selectItemsDataLabel = new Style(typeof(Label));
            selectItemsDataLabel.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 30d });
            selectItemsDataLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) });
            selectItemsDataLabel.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand });
            selectItemsDataLabel.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            Add("SelectItemsDataLabel", selectItemsDataLabel);

            var selectedItemsButton = new Style(typeof(Button));
            selectedItemsButton.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Button)) });
            Add("SelectedItemsButton", selectedItemsButton);

            var aboutHeaderImage = new Style(typeof(Image));
            aboutHeaderImage.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 100d });
            aboutHeaderImage.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            aboutHeaderImage.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            Add("AboutHeaderImage", aboutHeaderImage);

            var aboutContentLabel = new Style(typeof(Label));
            aboutContentLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) });
            aboutContentLabel.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d, 0d, 0d, 0d) });
            Add("AboutContentLabel", aboutContentLabel);

            var aboutLinkLabel = new Style(typeof(Label));
            aboutLinkLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) });
            aboutLinkLabel.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0d, 24d, 0d, 0d) });
            Add("AboutLinkLabel", aboutLinkLabel);

            var aboutLearnMoreButton = new Style(typeof(Button));
            aboutLearnMoreButton.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0d, 10d, 0d, 0d) });
            Add("AboutLearnMoreButton", aboutLearnMoreButton);
        }

        object GetStaticResource(string key)
        {
            if (TryGetValue(key, out var value))
                return value;
            object appValue = null;
            // Falls back to the application's resources when this dictionary lacks the key; if
            // neither has it, null is returned and becomes the setter's value.
            Application.Current?.Resources?.TryGetValue(key, out appValue);
            return appValue;
        }
    }
}
