using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
        }
    }
}
