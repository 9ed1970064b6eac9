/*
 * Backs a Xamarin.Forms page whose content is defined in its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyPolicy : ContentPage
    {
        public PrivacyPolicy()
        {
            // Builds the page from its XAML; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
