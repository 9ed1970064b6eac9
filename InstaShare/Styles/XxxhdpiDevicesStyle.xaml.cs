/*
 * A XAML-compiled resource dictionary that also offers one static instance, built on first use of
 * the class.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XxxhdpiDevicesStyle : ResourceDictionary
    {
        public static XxxhdpiDevicesStyle SharedInstance { get; } = new XxxhdpiDevicesStyle();

        public XxxhdpiDevicesStyle()
        {
			// Loads the XAML-defined resources into this dictionary; without it, the dictionary
			// stays empty.
			InitializeComponent();
        }
    }
}
