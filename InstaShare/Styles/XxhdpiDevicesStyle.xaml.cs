/*
 * Code-behind for a compiled XAML resource dictionary, filled from its markup on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XxhdpiDevicesStyle : ResourceDictionary
    {
        public XxhdpiDevicesStyle()
        {
            // Loads the markup's resources; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
