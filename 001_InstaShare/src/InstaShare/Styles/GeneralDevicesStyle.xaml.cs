using Xamarin.Forms.Xaml;

namespace InstaShare.Styles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralDevicesStyle : Xamarin.Forms.ResourceDictionary
    {
        public GeneralDevicesStyle()
        {
            InitializeComponent();
        }
    }
}
