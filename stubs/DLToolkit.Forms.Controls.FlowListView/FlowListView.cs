// Stand-in for DLToolkit.Forms.Controls.FlowListView (not served here): a ListView whose item views are made
// from FlowColumnTemplate, one per item of FlowItemsSource (its binding context the item); a tap on an item
// (from the host) runs FlowItemTappedCommand with the item. Columns are not laid out.
using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView),
            propertyChanged: (b, o, n) => ((FlowListView)b).Remake());
        public static readonly BindableProperty FlowItemTappedCommandProperty = BindableProperty.Create(nameof(FlowItemTappedCommand), typeof(ICommand), typeof(FlowListView));
        DataTemplate template;

        public IList FlowItemsSource { get => (IList)GetValue(FlowItemsSourceProperty); set => SetValue(FlowItemsSourceProperty, value); }
        public ICommand FlowItemTappedCommand { get => (ICommand)GetValue(FlowItemTappedCommandProperty); set => SetValue(FlowItemTappedCommandProperty, value); }
        public DataTemplate FlowColumnTemplate { get => template; set { template = value; Remake(); } }
        public int FlowColumnCount { get; set; }

        void Remake() => Items.Set(FlowItemsSource, template);
    }
}
