using Xamarin.Forms;
using Xamarin.Forms.Xaml;


/**
 * This class provide header view for InstaShare flyout
 */
namespace InstaShare.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlyoutHeader : ContentView
    {
        public FlyoutHeader()
        {
            // Builds the compiled XAML content; without it the header stays empty.
            InitializeComponent();
        }
    }
}
