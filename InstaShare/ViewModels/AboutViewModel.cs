/*
 * Backs the About page by setting its title and exposing a command that opens a fixed web address
 * in the browser through Xamarin.Essentials.
 */
using System;
using System.Windows.Input;

using Xamarin.Essentials;
using Xamarin.Forms;

using InstaShare.Models;

namespace InstaShare.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
            Title = "About";

            OpenWebCommand = new Command(async () => await Browser.OpenAsync("https://www.prirador.com"));
        }

        public ICommand OpenWebCommand { get; }
    }
}
