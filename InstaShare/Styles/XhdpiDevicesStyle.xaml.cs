/*
 * Resource dictionary whose entries come from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XhdpiDevicesStyle : ResourceDictionary
    {
        public XhdpiDevicesStyle()
        {
            // Loads the entries defined in the XAML into this dictionary.
            InitializeComponent();
        }
    }
}
