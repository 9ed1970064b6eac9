/*
 * Static terms-and-conditions page whose content comes entirely from its XAML.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare.Views
{	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TermsAndConditions : ContentPage
	{
		public TermsAndConditions ()
		{
			InitializeComponent ();
		}
	}
}
