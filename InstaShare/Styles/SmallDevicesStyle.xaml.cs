/*
 * A compiled XAML resource dictionary of styles, with one shared instance created when the type
 * initializes.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmallDevicesStyle : ResourceDictionary
    {
        public static SmallDevicesStyle SharedInstance { get; } = new SmallDevicesStyle();

        public SmallDevicesStyle()
        {
            // Loads the resources declared in the paired XAML into this dictionary.
            InitializeComponent();
        }
    }
}
