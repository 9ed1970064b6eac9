/*
 * Xamarin.Forms code-behind whose two click handlers push the privacy policy and terms pages onto
 * the navigation stack.
 */
using InstaShare.ViewModels;
using System;
using Xamarin.Forms;

namespace InstaShare.Views
{
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();      
        }

        private void PrivacyPolicyButton_Clicked(object sender, EventArgs e)
        {
            // Each click builds a new page instance, so repeated taps stack separate copies.
            Navigation.PushAsync(new PrivacyPolicy());
        }

        private void TermsConditionsButton_Clicked(object sender, EventArgs e)
        {
            Navigation.PushAsync(new TermsAndConditions());
        }
    }
}
