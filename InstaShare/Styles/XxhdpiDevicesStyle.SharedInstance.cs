/*
 * Keeps one shared style dictionary instance and fills a dictionary from the XAML associated with
 * this type.
 */
#pragma warning disable
using Xamarin.Forms.Xaml;

namespace InstaShare.Styles
{
    [Xamarin.Forms.Xaml.XamlFilePathAttribute("Styles\\XxhdpiDevicesStyle.xaml")]
    public partial class XxhdpiDevicesStyle : global::Xamarin.Forms.ResourceDictionary
    {
        /// <summary>
        /// Initialized once for the type, so every access returns the same dictionary.
        /// </summary>
        public static XxhdpiDevicesStyle SharedInstance { get; } = new XxhdpiDevicesStyle();
        
        private void __InitComponentRuntime()
        {
            // Loads this instance's resources from the XAML associated with this type.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::InstaShare.Styles.XxhdpiDevicesStyle));
        }
    }
}
