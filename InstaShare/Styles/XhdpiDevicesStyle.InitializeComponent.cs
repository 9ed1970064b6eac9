/*
 * Fills this resource dictionary with keyed styles of fixed sizes, fonts and colors, and reads
 * shared font and color entries through GetStaticResource.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare.Styles
{
    public partial class XhdpiDevicesStyle : ResourceDictionary
    {
        private void InitializeComponent()
        {
            this.Add("HomePageFileSectionStacklayout", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = StackLayout.HeightRequestProperty,
                        Value = 550d
                    }
                }
            });

            this.Add("FileSectionHeaderSelectedTabLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontFamilyProperty,
                        Value = GetStaticResource("BoldFont")
                    },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                    },
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = GetStaticResource("MainTextColor")
                    },
                    new Setter
                    {
                        Property = StackLayout.BackgroundColorProperty,
                        Value = Color.Orange
                    },
                    new Setter
                    {
                        Property = Label.HeightRequestProperty,
                        Value = 15d
                    },
                }
            });

            this.Add("FileSectionHeaderTabLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontFamilyProperty,
                        Value = GetStaticResource("RegularFont")
                    },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                    },
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = GetStaticResource("SubTextColor")
                    },
                    new Setter
                    {
                        Property = StackLayout.HeightRequestProperty,
                        Value = 15d
                    },
                }
            });

            this.Add("FileSectionHeaderButton", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.HeightRequestProperty,
                        Value = 36d
                    },
                    new Setter
                    {
                        Property = VisualElement.WidthRequestProperty,
                        Value = 36d
                    },
                     new Setter
                    {
                        Property = Button.CornerRadiusProperty,
                        Value = 18
                    },
                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Micro, typeof(Button))
                    },
                }
            });

            this.Add("FileSectionVideoImage", new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.HeightRequestProperty,
                        Value = 100d
                    },
                    new Setter
                    {
                        Property = VisualElement.WidthRequestProperty,
                        Value = 100d
                    },
                }
            });

            this.Add("FileSectionVideoLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                    },
                    new Setter
                    {
                        Property = Label.FontAttributesProperty,
                        Value = FontAttributes.Bold
                    },
                }
            });

            this.Add("FileSectionImage", new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.HeightRequestProperty,
                        Value = 120d
                    },
                    new Setter
                    {
                        Property = VisualElement.WidthRequestProperty,
                        Value = 100d
                    },
                }
            });

            this.Add("FileSectionAudioImage", new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.HeightRequestProperty,
                        Value = 40d
                    },
                    new Setter
                    {
                        Property = VisualElement.WidthRequestProperty,
                        Value = 40d
                    },
                }
            });

            this.Add("FileSectionAudioLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                    },
                    new Setter
                    {
                        Property = Label.FontAttributesProperty,
                        Value = FontAttributes.Bold
                    },
                }
            });

            this.Add("DetailSectionHeaderSelectedTabLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontFamilyProperty,
                        Value = GetStaticResource("BoldFont")
                    },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = 12d
                    },
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = GetStaticResource("MainTextColor")
                    },
                    new Setter
                    {
                        Property = StackLayout.BackgroundColorProperty,
                        Value = Color.Orange
                    },
                    new Setter
                    {
                        Property = Label.HeightRequestProperty,
                        Value = 15d
                    },
                }
            });

            this.Add("DetailSectionHeaderTabLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontFamilyProperty,
                        Value = GetStaticResource("RegularFont")
                    },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = 12d
                    },
                    new Setter
                    {
                        Property = Label.TextColorProperty,
                        Value = GetStaticResource("SubTextColor")
                    },
                    new Setter
                    {
                        Property = StackLayout.HeightRequestProperty,
                        Value = 15d
                    },
                }
            });

            this.Add("DetailSectionConnectionContentLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                    },
                    new Setter
                    {
                        Property = Label.FontAttributesProperty,
                        Value = FontAttributes.None
                    },
                    new Setter
                    {
                        Property = Label.MarginProperty,
                        Value = new Thickness(5, 0, 0, 0)
                    },
                }
            });

            this.Add("DetailSectionReceiverContentLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                    },
                    new Setter
                    {
                        Property = Label.FontAttributesProperty,
                        Value = FontAttributes.None
                    },
                    new Setter
                    {
                        Property = Label.MarginProperty,
                        Value = new Thickness(5, 0, 0, 0)
                    },
                }
            });

            this.Add("DetailSectionReceiverContentbutton", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.HeightRequestProperty,
                        Value = 20d
                    },
                    new Setter
                    {
                        Property = VisualElement.WidthRequestProperty,
                        Value = 50d
                    },
                    new Setter
                    {
                        Property = Button.CornerRadiusProperty,
                        Value = 4
                    },
                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = 6d
                    },
                }
            });

            this.Add("DetailSectionSenderContentLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                    },
                    new Setter
                    {
                        Property = Label.FontAttributesProperty,
                        Value = FontAttributes.None
                    },
                    new Setter
                    {
                        Property = Label.MarginProperty,
                        Value = new Thickness(5, 0, 0, 0)
                    },
                }
            });

            this.Add("DetailSectionSenderContentbutton", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.HeightRequestProperty,
                        Value = 20d
                    },
                    new Setter
                    {
                        Property = VisualElement.WidthRequestProperty,
                        Value = 50d
                    },
                    new Setter
                    {
                        Property = Button.CornerRadiusProperty,
                        Value = 4
                    },
                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = 6d
                    },
                }
            });

            this.Add("DetailSectionStreamContentLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                    },
                    new Setter
                    {
                        Property = Label.FontAttributesProperty,
                        Value = FontAttributes.None
                    },
                    new Setter
                    {
                        Property = Label.MarginProperty,
                        Value = new Thickness(5, 0, 0, 0)
                    },
                }
            });

            this.Add("DetailSectionStreamContentbutton", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.HeightRequestProperty,
                        Value = 20d
                    },
                    new Setter
                    {
                        Property = VisualElement.WidthRequestProperty,
                        Value = 50d
                    },
                    new Setter
                    {
                        Property = Button.CornerRadiusProperty,
                        Value = 4
                    },
                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = 6d
                    },
                }
            });

            this.Add("BottomSheetPullerBox", new Style(typeof(BoxView))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = BoxView.HeightRequestProperty,
                        Value = 4d
                    },
                    new Setter
                    {
                        Property = BoxView.WidthRequestProperty,
                        Value = 50d
                    },
                    new Setter
                    {
                        Property = BoxView.CornerRadiusProperty,
                        Value = new CornerRadius(2)
                    },
                }
            });

            this.Add("BSConnectDisconnectStackLayout", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = StackLayout.HeightRequestProperty,
                        Value = 70d
                    },
                }
            });

            this.Add("BSConnectDisconnectGrid", new Style(typeof(Grid))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Grid.HeightRequestProperty,
                        Value = 70d
                    },
                    new Setter
                    {
                        Property = Grid.PaddingProperty,
                        Value = new Thickness(0, 0, 0, 0)
                    },
                    new Setter
                    {
                        Property = Grid.RowSpacingProperty,
                        Value = 0d
                    },
                    new Setter
                    {
                        Property = Grid.ColumnSpacingProperty,
                        Value = 0d
                    },
                }
            });

            this.Add("BSConnectDisconnectImage", new Style(typeof(ImageButton))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = ImageButton.PaddingProperty,
                        Value = new Thickness(15, 15, 15, 15)
                    },
                }
            });

            this.Add("BSConnectDisconnectLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = 12d
                    },
                    new Setter
                    {
                        Property = Label.FontAttributesProperty,
                        Value = FontAttributes.Bold
                    },
                    new Setter
                    {
                        Property = Label.PaddingProperty,
                        Value = new Thickness(0, 10, 0, 0)
                    },
                }
            });

            this.Add("ActivityStackLayout", new Style(typeof(StackLayout))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = StackLayout.HeightRequestProperty,
                        Value = 120d
                    },
                    new Setter
                    {
                        Property = StackLayout.SpacingProperty,
                        Value = 5d
                    },
                    new Setter
                    {
                        Property = StackLayout.MarginProperty,
                        Value = new Thickness(5)
                    },
                }
            });

            this.Add("ActivityButtonsGrid", new Style(typeof(Grid))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Grid.HeightRequestProperty,
                        Value = 120d
                    },
                    new Setter
                    {
                        Property = Grid.PaddingProperty,
                        Value = new Thickness(0, 0, 0, 0)
                    },
                    new Setter
                    {
                        Property = Grid.RowSpacingProperty,
                        Value = 0.1
                    },
                    new Setter
                    {
                        Property = Grid.ColumnSpacingProperty,
                        Value = 0.1
                    },
                    new Setter
                    {
                        Property = Grid.MarginProperty,
                        Value = new Thickness(0.5, 0.5, 0.5, 0.5)
                    },
                }
            });

            this.Add("ActivityButtonsImage", new Style(typeof(Image))
            {
                Setters =
                {
                   new Setter
                    {
                        Property = View.HorizontalOptionsProperty,
                        Value = LayoutOptions.Center
                    },
                   new Setter
                    {
                        Property = View.VerticalOptionsProperty,
                        Value = LayoutOptions.EndAndExpand
                    },
                    new Setter
                    {
                        Property = VisualElement.HeightRequestProperty,
                        Value = 25d
                    },
                    new Setter
                    {
                        Property = VisualElement.WidthRequestProperty,
                        Value = 25d
                    },
                }
            });

            this.Add("ActivityButtonsLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                    },
                    new Setter
                    {
                        Property = Label.FontAttributesProperty,
                        Value = FontAttributes.None
                    },
                    new Setter
                    {
                        Property = Label.PaddingProperty,
                        Value = new Thickness(0, 0, 0, 0)
                    },
                    new Setter
                    {
                        Property = Label.VerticalOptionsProperty,
                        Value = LayoutOptions.End
                    },
                    new Setter
                    {
                        Property = Label.HorizontalOptionsProperty,
                        Value = LayoutOptions.Center
                    },
                }
            });

            this.Add("FlyoutHeaderImage", new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = View.HorizontalOptionsProperty,
                        Value = LayoutOptions.Center
                    },
                    new Setter
                    {
                        Property = VisualElement.HeightRequestProperty,
                        Value = 200d
                    },
                     new Setter
                    {
                        Property = VisualElement.OpacityProperty,
                        Value = 0.6
                    },
                }
            });

            this.Add("FlyoutHeaderLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontAttributesProperty,
                        Value = FontAttributes.Bold
                    },
                     new Setter
                    {
                        Property = Label.HorizontalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                     new Setter
                    {
                        Property = Label.VerticalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                }
            });

            this.Add("FindAndConnectHeaderLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontAttributesProperty,
                        Value = FontAttributes.Bold
                    },
                     new Setter
                    {
                        Property = Label.HorizontalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                     new Setter
                    {
                        Property = Label.VerticalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                     new Setter
                    {
                        Property = Label.HorizontalOptionsProperty,
                        Value = LayoutOptions.Center
                    },
                     new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                    },
                }
            });

            this.Add("FindAndConnectDataLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontAttributesProperty,
                        Value = FontAttributes.None
                    },
                     new Setter
                    {
                        Property = Label.HorizontalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                     new Setter
                    {
                        Property = Label.VerticalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                    },
                }
            });

            this.Add("FindAndConnectButton", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Small, typeof(Button))
                    },
                }
            });

            this.Add("findAndConnectCollectionView", new Style(typeof(CollectionView))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.HeightRequestProperty,
                        Value = 200d
                    },
                }
            });

            this.Add("SelectDeviceHeaderLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontAttributesProperty,
                        Value = FontAttributes.Bold
                    },
                    new Setter
                    {
                        Property = Label.HorizontalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                    new Setter
                    {
                        Property = Label.VerticalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                     new Setter
                    {
                        Property = Label.HorizontalOptionsProperty,
                        Value = LayoutOptions.Center
                    },
                     new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                    },
                }
            });

            this.Add("SelectDeviceDataLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontAttributesProperty,
                        Value = FontAttributes.None
                    },
                    new Setter
                    {
                        Property = Label.HorizontalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                    },
                }
            });

            this.Add("SelectDeviceCollectionView", new Style(typeof(CollectionView))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.HeightRequestProperty,
                        Value = 200d
                    },
                }
            });

            this.Add("SelectedItemsHeaderLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontAttributesProperty,
                        Value = FontAttributes.Bold
                    },
                     new Setter
                    {
                        Property = Label.VerticalTextAlignmentProperty,
                        Value = TextAlignment.Center
                    },
                     new Setter
                    {
                        Property = Label.HorizontalOptionsProperty,
                        Value = LayoutOptions.Center
                    },
                     new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                    },
                }
            });

            this.Add("SelectedItemsListView", new Style(typeof(ListView))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = ListView.HeightRequestProperty,
                        Value = 200d
                    },
                }
            });

            this.Add("SelectItemsDataLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.HeightRequestProperty,
                        Value = 30d
                    },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                    },
                    new Setter
                    {
                        Property = Label.HorizontalOptionsProperty,
                        Value = LayoutOptions.StartAndExpand
                    },
                    new Setter
                    {
                        Property = Label.VerticalOptionsProperty,
                        Value = LayoutOptions.CenterAndExpand
                    },
                }
            });

            this.Add("SelectedItemsButton", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Button.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Small, typeof(Button))
                    },
                }
            });

            this.Add("AboutHeaderImage", new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = VisualElement.HeightRequestProperty,
                        Value = 100d
                    },
                    new Setter
                    {
                        Property = VisualElement.BackgroundColorProperty,
                        Value = Color.Transparent
                    },
                    new Setter
                    {
                        Property = View.VerticalOptionsProperty,
                        Value = LayoutOptions.Center
                    },
                }
            });

            this.Add("AboutContentLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                    },
                    new Setter
                    {
                        Property = Label.PaddingProperty,
                        Value = new Thickness(0, 0, 0, 0)
                    },
                }
            });

            this.Add("AboutLinkLabel", new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                    },
                    new Setter
                    {
                        Property = Label.PaddingProperty,
                        Value = new Thickness(0, 24, 0, 0)
                    },
                }
            });

            this.Add("AboutLearnMoreButton", new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter
                    {
                        Property = Button.MarginProperty,
                        Value = new Thickness(0, 10, 0, 0)
                    },
                }
            });
        }

        private object GetStaticResource(string key)
        {
            // Local entries win over application-wide ones with the same key.
            if (TryGetValue(key, out object value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // A key found in neither dictionary stops InitializeComponent midway.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
