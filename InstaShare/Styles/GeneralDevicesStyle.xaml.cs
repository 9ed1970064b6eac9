/*
 * Backs a XAML-compiled style dictionary whose constructor fills it from its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralDevicesStyle : ResourceDictionary
    {
        public GeneralDevicesStyle()
        {
            // Without this call the dictionary holds no resources.
            InitializeComponent();
        }
    }
}
