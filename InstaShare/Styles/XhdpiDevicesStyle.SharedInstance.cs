/*
 * Provides one shared style dictionary, created once at type initialization, that fills itself at
 * runtime from its paired XAML file.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace InstaShare.Styles {
    [XamlFilePath("Styles\\XhdpiDevicesStyle.xaml")]
    public partial class XhdpiDevicesStyle : global::Xamarin.Forms.ResourceDictionary {
        
        public static XhdpiDevicesStyle SharedInstance {
            get;
        } = new XhdpiDevicesStyle();
        
        private void __InitComponentRuntime() {
            // Populates this instance from the XAML resource found by this type.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(XhdpiDevicesStyle));
        }
    }
}
