/*
 * Builds the app shell with its tab bar hidden, and sends menu clicks to the login page.
 */
using System;
using InstaShare.Views;
using Xamarin.Forms;

namespace InstaShare
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
            Shell.SetTabBarIsVisible(this, false);
        }

        async void OnMenuItemClicked(object sender, System.EventArgs e)
        {
            // The leading double slash makes this an absolute route, which resets the navigation
            // stack instead of pushing onto it.
            await Shell.Current.GoToAsync("//LoginPage");
        }
    }
}
