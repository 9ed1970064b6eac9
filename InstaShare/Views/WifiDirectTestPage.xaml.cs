/*
 * Popup page that loads its compiled XAML layout and binds it to its own new view model instance.
 */
using InstaShare.Models;
using InstaShare.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WifiDirectTestPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public WifiDirectTestPage()
        {
            InitializeComponent();
            // The page gets a new view model each time it is constructed, so state is not shared
            // between page instances.
            BindingContext = new InstaShare.ViewModels.WifiDirectTestViewModel();
        }
        private void lstDevice_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }
    }
}
