using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare.Views
{
    /**
    * HelpAndQAPage Content Page 
    * This class is for loading HelpAndQAPage and setting the properties 
    */
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpAndQAPage : ContentPage
    {
        public HelpAndQAPage()
        {
            // Loads the page's compiled XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
