/*
 * Registers keyed control styles sized for small screens into this dictionary.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare.Styles
{
    public partial class SmallDevicesStyle : ResourceDictionary
    {
        /// <summary>
        /// Application.Current resources must already hold the font and color keys read here.
        /// </summary>
        private void InitializeComponent()
        {
            //Home Page Styles
            var HomePageFileSectionStacklayout = new Style(typeof(StackLayout))
            {
                Setters = { new Setter { Property = VisualElement.HeightRequestProperty, Value = 600.0 } }
            };

            Add("HomePageFileSectionStacklayout", HomePageFileSectionStacklayout);
            //Home Page Styles

            //File Selection and Send File Styles

            var FileSectionHeaderSelectedTabLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontFamilyProperty,Value = Application.Current.Resources["BoldFont"] },
                    new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) },
                    new Setter { Property = Label.TextColorProperty,Value = Application.Current.Resources["MainTextColor"] },
                    new Setter { Property = Label.BackgroundColorProperty,Value = Color.Orange },
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=15.0 },

                }
            };
            Add("FileSectionHeaderSelectedTabLabel", FileSectionHeaderSelectedTabLabel);


            var FileSectionHeaderTabLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontFamilyProperty,Value = Application.Current.Resources["RegularFont"] },
                    new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) },
                    new Setter { Property = Label.TextColorProperty,Value = Application.Current.Resources["SubTextColor"] },
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=15.0 },

                }
            };
            Add("FileSectionHeaderTabLabel", FileSectionHeaderTabLabel);

            var FileSectionHeaderButton = new Style(typeof(Button))
            {
                Setters = {
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=34.0 },
                    new Setter { Property = VisualElement.WidthRequestProperty,Value=34.0 },
                    new Setter { Property = Button.CornerRadiusProperty,Value = 17 },
                    new Setter { Property = Button.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Micro, typeof(Button)) }
                }
            };

            Add("FileSectionHeaderButton", FileSectionHeaderButton);

            //Add Video And Audio Styles
            var FileSectionVideoImage = new Style(typeof(Image))
            {
                Setters = {
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=100.0 },
                    new Setter { Property = VisualElement.WidthRequestProperty,Value=100.0 }
                }
            };

            Add("FileSectionVideoImage", FileSectionVideoImage);

            var FileSectionVideoLabel = new Style(typeof(Label))
            {
                Setters = {
                new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) },
                    new Setter { Property = Label.FontAttributesProperty,Value = FontAttributes.Bold },

                }
            };
            Add("FileSectionVideoLabel", FileSectionVideoLabel);


            var FileSectionImage= new Style(typeof(Image))
            {
                Setters = {
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=120.0 },
                    new Setter { Property = VisualElement.WidthRequestProperty,Value=100.0 }
                }
            };

            Add("FileSectionImage", FileSectionImage);

            var FileSectionAudioImage = new Style(typeof(Image))
            {
                Setters = {
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=40.0 },
                    new Setter { Property = VisualElement.WidthRequestProperty,Value=40.0 }
                }
            };

            Add("FileSectionAudioImage", FileSectionAudioImage);

            var FileSectionAudioLabel = new Style(typeof(Label))
            {
                Setters = {
                new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) },
                    new Setter { Property = Label.FontAttributesProperty,Value = FontAttributes.Bold },
                }
            };
            Add("FileSectionAudioLabel", FileSectionAudioLabel);
            //Add Video And Audio Styles
            //File Selection and Send File Styles

            //Device Communication Fragment - Detail Section Styles

            var DetailSectionHeaderSelectedTabLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontFamilyProperty,Value = Application.Current.Resources["BoldFont"] },
                    new Setter { Property = Label.FontSizeProperty,Value = 12.0 },
                    new Setter { Property = Label.TextColorProperty,Value = Application.Current.Resources["MainTextColor"] },
                    new Setter { Property = Label.BackgroundColorProperty,Value = Color.Orange },
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=15.0 },

                }
            };
            Add("DetailSectionHeaderSelectedTabLabel", DetailSectionHeaderSelectedTabLabel);

            var DetailSectionHeaderTabLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontFamilyProperty,Value = Application.Current.Resources["RegularFont"] },
                    new Setter { Property = Label.FontSizeProperty,Value = 12.0 },
                    new Setter { Property = Label.TextColorProperty,Value = Application.Current.Resources["SubTextColor"] },
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=15.0 },

                }
            };
            Add("DetailSectionHeaderTabLabel", DetailSectionHeaderTabLabel);

            var DetailSectionConnectionContentLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) },
                    new Setter { Property = Label.FontAttributesProperty,Value = FontAttributes.None },
                    new Setter { Property = Label.MarginProperty,Value = new Thickness(5, 0, 0, 0) }
                }
            };
            Add("DetailSectionConnectionContentLabel", DetailSectionConnectionContentLabel);

            var DetailSectionReceiverContentLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) },
                    new Setter { Property = Label.FontAttributesProperty,Value = FontAttributes.None },
                    new Setter { Property = Label.MarginProperty,Value = new Thickness(5, 0, 0, 0) }
                }
            };
            Add("DetailSectionReceiverContentLabel", DetailSectionReceiverContentLabel);

            var DetailSectionReceiverContentbutton = new Style(typeof(Button))
            {
                Setters = {
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=20.0 },
                    new Setter { Property = VisualElement.WidthRequestProperty,Value=50.0 },
                    new Setter { Property = Button.CornerRadiusProperty,Value = 4 },
                    new Setter { Property = Button.FontSizeProperty, Value = 6.0 }
                }
            };
            Add("DetailSectionReceiverContentbutton", DetailSectionReceiverContentbutton);

            var DetailSectionSenderContentLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) },
                    new Setter { Property = Label.FontAttributesProperty,Value = FontAttributes.None },
                    new Setter { Property = Label.MarginProperty,Value = new Thickness(5, 0, 0, 0) }
                }
            };
            Add("DetailSectionSenderContentLabel", DetailSectionSenderContentLabel);

            var DetailSectionSenderContentbutton = new Style(typeof(Button))
            {
                Setters = {
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=20.0 },
                    new Setter { Property = VisualElement.WidthRequestProperty,Value=50.0 },
                    new Setter { Property = Button.CornerRadiusProperty,Value = 4 },
                    new Setter { Property = Button.FontSizeProperty, Value = 6.0 }
                }
            };
            Add("DetailSectionSenderContentbutton", DetailSectionSenderContentbutton);


            var DetailSectionStreamContentLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) },
                    new Setter { Property = Label.FontAttributesProperty,Value = FontAttributes.None },
                    new Setter { Property = Label.MarginProperty,Value = new Thickness(5, 0, 0, 0) }
                }
            };
            Add("DetailSectionStreamContentLabel", DetailSectionStreamContentLabel);

            var DetailSectionStreamContentbutton = new Style(typeof(Button))
            {
                Setters = {
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=20.0 },
                    new Setter { Property = VisualElement.WidthRequestProperty,Value=50.0 },
                    new Setter { Property = Button.CornerRadiusProperty,Value = 4 },
                    new Setter { Property = Button.FontSizeProperty, Value = 6.0 }
                }
            };
            Add("DetailSectionStreamContentbutton", DetailSectionStreamContentbutton);

            //Device Communication Fragment - Detail Section Styles

            //Bottom Sheet Styles
            var BottomSheetPullerBox = new Style(typeof(BoxView))
            {
                Setters = {
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=4.0 },
                    new Setter { Property = VisualElement.WidthRequestProperty,Value=50.0 },
                    new Setter { Property = BoxView.CornerRadiusProperty,Value= new CornerRadiusTypeConverter().ConvertFromInvariantString("2") },

                }
            };
            Add("BottomSheetPullerBox", BottomSheetPullerBox);


            var BSConnectDisconnectStackLayout = new Style(typeof(StackLayout))
            {
                Setters = {
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=70.0 },
                }
            };

            Add("BSConnectDisconnectStackLayout", BSConnectDisconnectStackLayout);

            var BSConnectDisconnectGrid = new Style(typeof(Grid))
            {
                Setters = {
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=70.0 },
                    new Setter { Property = Layout.PaddingProperty,Value = new Thickness(0, 0, 0, 0) },
                    new Setter { Property = Grid.RowSpacingProperty,Value=0.0 },
                    new Setter { Property = Grid.ColumnSpacingProperty, Value=0.0 }
                }
            };

            Add("BSConnectDisconnectGrid", BSConnectDisconnectGrid);

            var BSConnectDisconnectImage = new Style(typeof(ImageButton))
            {
                Setters = {
                    new Setter { Property = ImageButton.PaddingProperty, Value=new Thickness(15, 15, 15, 15) }
                }
            };

            Add("BSConnectDisconnectImage", BSConnectDisconnectImage);

            var BSConnectDisconnectLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontSizeProperty,Value = 12.0 },
                    new Setter { Property = Label.FontAttributesProperty,Value = FontAttributes.Bold },
                    new Setter { Property = Label.PaddingProperty, Value=new Thickness(0, 10, 0, 0) },
                }
            };

            Add("BSConnectDisconnectLabel", BSConnectDisconnectLabel);


            //Bottom Sheet Navigation Styles
            var ActivityStackLayout = new Style(typeof(StackLayout))
            {
                Setters = {
                    new Setter { Property = VisualElement.HeightRequestProperty, Value=120.0 },
                    new Setter { Property = StackLayout.SpacingProperty,Value = 5.0 },
                    new Setter { Property = View.MarginProperty,Value = new Thickness(5) },
                }
            };

            Add("ActivityStackLayout", ActivityStackLayout);

            var ActivityButtonsGrid = new Style(typeof(Grid))
            {
                Setters = {
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=120.0 },
                    new Setter { Property = Layout.PaddingProperty,Value = new Thickness(0, 0, 0, 0) },
                    new Setter { Property = Grid.RowSpacingProperty,Value=0.1 },
                    new Setter { Property = Grid.ColumnSpacingProperty, Value=0.1 },
                    new Setter { Property = View.MarginProperty,Value = new Thickness(0.5, 0.5, 0.5, 0.5) },
                }
            };

            Add("ActivityButtonsGrid", ActivityButtonsGrid);

            var ActivityButtonsImage = new Style(typeof(Image))
            {
                Setters = {
                    new Setter { Property = View.HorizontalOptionsProperty,Value=LayoutOptions.Center },
                    new Setter { Property = View.VerticalOptionsProperty,Value=LayoutOptions.EndAndExpand },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value=25.0 },
                    new Setter { Property = VisualElement.WidthRequestProperty,Value=25.0 }
                }
            };

            Add("ActivityButtonsImage", ActivityButtonsImage);

            var ActivityButtonsLabel = new Style(typeof(Label))
            {
                Setters = {
                     new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) },
                    new Setter { Property = Label.FontAttributesProperty,Value = FontAttributes.None },
                   new Setter { Property = Label.PaddingProperty, Value=new Thickness(0, 0, 0, 0) },
                    new Setter { Property = View.VerticalOptionsProperty,Value=LayoutOptions.End },
                    new Setter { Property = View.HorizontalOptionsProperty,Value=LayoutOptions.Center },

                }
            };

            Add("ActivityButtonsLabel", ActivityButtonsLabel);
            //Bottom Sheet Navigation Styles

            //Bottom Sheet Fragments Styles
            //EmbeddedFlyout HomePage Flyout Header Styles
            var FlyoutHeaderImage = new Style(typeof(Image))
            {
                Setters = {
                    new Setter { Property = View.HorizontalOptionsProperty,Value=LayoutOptions.Center },
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=200.0 },
                    new Setter { Property = VisualElement.OpacityProperty,Value=0.6 },
                }
            };
            Add("FlyoutHeaderImage", FlyoutHeaderImage);

            var FlyoutHeaderLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontAttributesProperty,Value = FontAttributes.Bold },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty,Value = TextAlignment.Center },
                    new Setter { Property = Label.VerticalTextAlignmentProperty,Value = TextAlignment.Center },

                }
            };
            Add("FlyoutHeaderLabel", FlyoutHeaderLabel);

            //EmbeddedFlyout HomePage Flyout Header Styles

            //FindAndConnect HomePage Flyout Header Styles
            var FindAndConnectHeaderLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontAttributesProperty,Value = FontAttributes.Bold },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty,Value = TextAlignment.Center },
                    new Setter { Property = Label.VerticalTextAlignmentProperty,Value = TextAlignment.Center },
                    new Setter { Property = View.HorizontalOptionsProperty,Value=LayoutOptions.Center },
                    new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) },

                }
            };
            Add("FindAndConnectHeaderLabel", FindAndConnectHeaderLabel);

            var FindAndConnectDataLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontAttributesProperty,Value = FontAttributes.None },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty,Value = TextAlignment.Center },
                    new Setter { Property = Label.VerticalTextAlignmentProperty,Value = TextAlignment.Center },
                    new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) },

                }
            };
            Add("FindAndConnectDataLabel", FindAndConnectDataLabel);

            var FindAndConnectButton = new Style(typeof(Button))
            {
                Setters = {
                    new Setter { Property = Button.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Small, typeof(Button)) },
                }
            };
            Add("FindAndConnectButton", FindAndConnectButton);

            var findAndConnectCollectionView = new Style(typeof(CollectionView))
            {
                Setters = {
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=200.0 },

                }
            };

            Add("findAndConnectCollectionView", findAndConnectCollectionView);
            //FindAndConnect HomePage Flyout Header Styles

            //SelectDevice HomePage Flyout Header Styles
            var SelectDeviceHeaderLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontAttributesProperty,Value = FontAttributes.Bold },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty,Value = TextAlignment.Center },
                    new Setter { Property = Label.VerticalTextAlignmentProperty,Value = TextAlignment.Center },
                    new Setter { Property = View.HorizontalOptionsProperty,Value=LayoutOptions.Center },
                    new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) },

                }
            };
            Add("SelectDeviceHeaderLabel", SelectDeviceHeaderLabel);

            var SelectDeviceDataLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontAttributesProperty,Value = FontAttributes.None },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty,Value = TextAlignment.Center },
                    new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) },

                }
            };
            Add("SelectDeviceDataLabel", SelectDeviceDataLabel);

            var SelectDeviceCollectionView = new Style(typeof(CollectionView))
            {
                Setters = {
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=200.0 },

                }
            };

            Add("SelectDeviceCollectionView", SelectDeviceCollectionView);
            //SelectDevice HomePage Flyout Header Styles

            //SelectedItems HomePage Flyout Header Styles
            var SelectedItemsHeaderLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontAttributesProperty,Value = FontAttributes.Bold },
                    new Setter { Property = Label.VerticalTextAlignmentProperty,Value = TextAlignment.Center },
                    new Setter { Property = View.HorizontalOptionsProperty,Value=LayoutOptions.Center },
                    new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) },

                }
            };
            Add("SelectedItemsHeaderLabel", SelectedItemsHeaderLabel);

            var SelectedItemsListView = new Style(typeof(ListView))
            {
                Setters = {
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=200.0 },

                }
            };

            Add("SelectedItemsListView", SelectedItemsListView);


            var SelectItemsDataLabel = new Style(typeof(Label))
            {
                Setters = {
                     new Setter { Property = VisualElement.HeightRequestProperty,Value=30.0 },
                    new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) },
                    new Setter { Property = View.HorizontalOptionsProperty,Value=LayoutOptions.StartAndExpand },
                    new Setter { Property = View.VerticalOptionsProperty,Value=LayoutOptions.CenterAndExpand },

                }
            };

            Add("SelectItemsDataLabel", SelectItemsDataLabel);


            var SelectedItemsButton = new Style(typeof(Button))
            {
                Setters = {
                    new Setter { Property = Button.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Small, typeof(Button)) },
                }
            };
            Add("SelectedItemsButton", SelectedItemsButton);

            //SelectedItems HomePage Flyout Header Styles


            //AboutHeader HomePage Flyout Header Styles
            var AboutHeaderImage = new Style(typeof(Image))
            {
                Setters = {
                    new Setter { Property = VisualElement.HeightRequestProperty,Value=100.0 },
                    new Setter { Property = VisualElement.BackgroundColorProperty,Value = Color.Transparent },
                    new Setter { Property = View.VerticalOptionsProperty,Value=LayoutOptions.Center },
                }
            };

            Add("AboutHeaderImage", AboutHeaderImage);

            var AboutContentLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) },
                    new Setter { Property = Label.PaddingProperty, Value=new Thickness(0, 0, 0, 0) },
                }
            };
            Add("AboutContentLabel", AboutContentLabel);

            var AboutLinkLabel = new Style(typeof(Label))
            {
                Setters = {
                    new Setter { Property = Label.FontSizeProperty,Value = Device.GetNamedSize(NamedSize.Small, typeof(Label)) },
                    new Setter { Property = Label.PaddingProperty, Value=new Thickness(0,24,0,0) },
                }
            };
            Add("AboutLinkLabel", AboutLinkLabel);

            var AboutLearnMoreButton = new Style(typeof(Button))
            {
                Setters = {
                    new Setter { Property = View.MarginProperty,Value=new Thickness(0,10,0,0) },
                }
            };
            Add("AboutLearnMoreButton", AboutLearnMoreButton);
            //AboutHeader HomePage Flyout Header Styles
            //Bottom Sheet Fragments Styles
        }
    }
}
