// Stand-in for Xamarin.Forms (not served here): the views, layouts, lists, pages, navigation and shell
// that the app uses. Taps, clicks and selections come from the host (stubs/AndroidHost).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        Page main;
        public Application() { Current = this; }
        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
        public Page MainPage { get => main; set => main = Adopt(value); }
        public override IEnumerable<Element> LogicalChildren => One(main);
        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }
        internal void SendStart() => OnStart();
    }

    public class View : VisualElement
    {
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create("HorizontalOptions", typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create("VerticalOptions", typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty MarginProperty = BindableProperty.Create("Margin", typeof(Thickness), typeof(View));
        public View() { GestureRecognizers = new ElementList<GestureRecognizer>(this); }
        public IList<GestureRecognizer> GestureRecognizers { get; }
        internal override IEnumerable<BindableObject> ContextChildren => LogicalChildren.Concat(GestureRecognizers);
    }

    public abstract class Layout : View
    {
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(Layout));
    }

    [ContentProperty("Children")]
    public abstract class Layout<T> : Layout where T : View
    {
        protected Layout() { Children = new ElementList<T>(this); }
        public IList<T> Children { get; }
        public override IEnumerable<Element> LogicalChildren => Children.ToArray();
    }

    public class StackLayout : Layout<View>
    {
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create("Spacing", typeof(double), typeof(StackLayout), 6d);
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowSpacingProperty = BindableProperty.Create("RowSpacing", typeof(double), typeof(Grid), 6d);
        public static readonly BindableProperty ColumnSpacingProperty = BindableProperty.Create("ColumnSpacing", typeof(double), typeof(Grid), 6d);
        public IList<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public IList<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();
    }

    public sealed class RowDefinition { public GridLength Height { get; set; } }
    public sealed class ColumnDefinition { public GridLength Width { get; set; } }

    public class RelativeLayout : Layout<View> { }

    public sealed class ConstraintExpression
    {
        public string Type { get; set; }
        public string Property { get; set; }
        public double Factor { get; set; }
        public double Constant { get; set; }
    }

    [ContentProperty("Content")]
    public class ContentView : Layout
    {
        View content;
        public View Content { get => content; set => content = Adopt(value); }
        public override IEnumerable<Element> LogicalChildren => One(content);
    }

    public class Frame : ContentView { }
    public class ScrollView : ContentView { }

    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create("TextColor", typeof(Color), typeof(Label));
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize", typeof(double), typeof(Label), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create("FontFamily", typeof(string), typeof(Label));
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create("FontAttributes", typeof(FontAttributes), typeof(Label));
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create("HorizontalTextAlignment", typeof(TextAlignment), typeof(Label));
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create("VerticalTextAlignment", typeof(TextAlignment), typeof(Label));
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(Label));
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public FormattedString FormattedText { get; set; }
    }

    [ContentProperty("Spans")]
    public sealed class FormattedString
    {
        public IList<Span> Spans { get; } = new List<Span>();
    }

    public sealed class Span : BindableObject
    {
        public string Text { get; set; }
    }

    public class Button : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Button));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(Button));
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create("FontSize", typeof(double), typeof(Button), 14d);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create("CornerRadius", typeof(int), typeof(Button), -1);
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public event EventHandler Clicked;

        internal void SendClicked()
        {
            // The command runs with a null parameter and without asking CanExecute, whereas
            // Xamarin.Forms passes CommandParameter and disables the button while CanExecute is
            // false.
            Clicked?.Invoke(this, EventArgs.Empty);
            (GetValue(CommandProperty) as ICommand)?.Execute(null);
        }
    }

    public class ImageButton : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(ImageButton));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(ImageButton));
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create("Padding", typeof(Thickness), typeof(ImageButton));
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public event EventHandler Clicked;

        internal void SendClicked()
        {
            // As with Button here, the command gets null and CanExecute is not asked, unlike
            // Xamarin.Forms.
            Clicked?.Invoke(this, EventArgs.Empty);
            (GetValue(CommandProperty) as ICommand)?.Execute(null);
        }
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(Image));
        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
    }

    public class BoxView : View
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create("CornerRadius", typeof(CornerRadius), typeof(BoxView));
    }

    public class ProgressBar : View { }
    public class ActivityIndicator : View { }

    public class WebView : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(WebViewSource), typeof(WebView));
    }

    public class GestureRecognizer : Element { }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(TapGestureRecognizer));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(TapGestureRecognizer));
        public event EventHandler Tapped;

        internal void SendTapped(View sender)
        {
            var p = GetValue(CommandParameterProperty);
            Tapped?.Invoke(sender, new TappedEventArgs(p));
            (GetValue(CommandProperty) as ICommand)?.Execute(p);
        }
    }

    public class TappedEventArgs : EventArgs
    {
        public TappedEventArgs(object parameter) { Parameter = parameter; }
        public object Parameter { get; }
    }

    public sealed class PanGestureRecognizer : GestureRecognizer
    {
        /// <summary>
        /// Only this class can raise the event and it never does, so a handler here never runs,
        /// whereas Xamarin.Forms raises it as a finger drags.
        /// </summary>
        public event EventHandler<PanUpdatedEventArgs> PanUpdated;
    }

    public enum GestureStatus { Started, Running, Completed, Canceled }

    public class PanUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Nothing sets these values, so StatusType stays Started and TotalY stays 0.
        /// </summary>
        public GestureStatus StatusType { get; }
        public double TotalY { get; }
    }

    public class FocusEventArgs : EventArgs { }

    // The views made for the items of a list: one per item, its binding context the item, its parent the list.
    sealed class ItemViews
    {
        readonly Element owner;
        IEnumerable source;
        DataTemplate template;
        internal Element[] Views = new Element[0];

        internal ItemViews(Element o) { owner = o; }

        internal void Set(IEnumerable items, DataTemplate t)
        {
            if (source is INotifyCollectionChanged a) a.CollectionChanged -= Changed;
            source = items;
            template = t;
            if (items is INotifyCollectionChanged b) b.CollectionChanged += Changed;
            Make();
        }

        /// <summary>
        /// Any change to the collection remakes every item view, whereas Xamarin.Forms lists add or
        /// remove only the views the change touches.
        /// </summary>
        void Changed(object sender, NotifyCollectionChangedEventArgs e) => Make();

        void Make()
        {
            lock (this)
            {
                foreach (var old in Views) old.Unbind();
                var views = new List<Element>();
                if (source != null && template != null)
                    foreach (var item in Snapshot(source))
                    {
                        var v = (Element)template.CreateContent();
                        v.Parent = owner;
                        v.BindingContext = item;
                        views.Add(v);
                    }
                Views = views.ToArray();
            }
        }

        static object[] Snapshot(IEnumerable items)
        {
            object[] all = null;
            if (BindingBase.Sync.TryGetValue(items, out var sync)) sync(() => all = items.Cast<object>().ToArray());
            for (int i = 0; ; i++)
                try { return all ?? items.Cast<object>().ToArray(); }
                catch (Exception) when (i < 10) { } // changed while read (by another thread): read again
        }
    }

    public class Cell : Element { }

    [ContentProperty("View")]
    public class ViewCell : Cell
    {
        View view;
        public View View { get => view; set => view = Adopt(value); }
        public override IEnumerable<Element> LogicalChildren => One(view);
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem) { SelectedItem = selectedItem; }
        public object SelectedItem { get; }
    }

    public class ListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ListView),
            propertyChanged: (b, o, n) => ((ListView)b).Remake());
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.TwoWay,
            (b, o, n) => ((ListView)b).ItemSelected?.Invoke(b, new SelectedItemChangedEventArgs(n)));
        DataTemplate template;
        internal readonly ItemViews Items;
        public ListView() { Items = new ItemViews(this); }
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public DataTemplate ItemTemplate { get => template; set { template = value; Remake(); } }
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public override IEnumerable<Element> LogicalChildren => Items.Views;
        void Remake() => Items.Set(ItemsSource, template);

        // A tap (from the host) selects the item; tapping the selected item again tells ItemSelected again.
        internal void Select(object item)
        {
            if (Equals(SelectedItem, item)) ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(item));
            else SelectedItem = item;
        }
    }

    public class CollectionView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(CollectionView),
            propertyChanged: (b, o, n) => ((CollectionView)b).Remake());
        DataTemplate template;
        readonly ItemViews items;
        public CollectionView() { items = new ItemViews(this); }
        public DataTemplate ItemTemplate { get => template; set { template = value; Remake(); } }
        public override IEnumerable<Element> LogicalChildren => items.Views;
        void Remake() => items.Set((IEnumerable)GetValue(ItemsSourceProperty), template);
    }

    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page));
        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public INavigation Navigation => new PageNavigation(this);
        protected virtual void OnAppearing() { }
        internal void SendAppearing() => OnAppearing();

        public Task DisplayAlert(string title, string message, string cancel)
        {
            PhoneScreen.Show($"[alert] {title}: {message} [{cancel}]");
            return Task.CompletedTask;
        }

        /// <summary>
        /// The answer is always true and comes at once, whereas Xamarin.Forms waits for the user
        /// and gives false for the cancel button.
        /// </summary>
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            PhoneScreen.Show($"[alert] {title}: {message} [{accept}] [{cancel}]");
            return Task.FromResult(true);
        }
    }

    [ContentProperty("Content")]
    public class ContentPage : Page
    {
        View content;
        public View Content { get => content; set => content = Adopt(value); }
        public override IEnumerable<Element> LogicalChildren => One(content);
    }

    public interface INavigation
    {
        Task PushAsync(Page page);
        Task<Page> PopAsync();
    }

    // Pages are pushed on the stack of the shell content that holds the page.
    sealed class PageNavigation : INavigation
    {
        readonly Page page;
        internal PageNavigation(Page p) { page = p; }

        ShellContent Host()
        {
            for (Element e = page; e != null; e = e.Parent) if (e is ShellContent s) return s;
            return null;
        }

        public Task PushAsync(Page p)
        {
            var host = Host() ?? throw new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
            lock (host.Stack) host.Stack.Add(host.Adopt(p));
            PhoneScreen.ShowPage(p);
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            var host = Host();
            Page top = null;
            if (host != null) lock (host.Stack) if (host.Stack.Count > 0) { top = host.Stack[host.Stack.Count - 1]; host.Stack.Remove(top); }
            if (top != null) PhoneScreen.ShowPage(host.Top);
            return Task.FromResult(top);
        }
    }

    [ContentProperty("Items")]
    public class Shell : Page
    {
        ShellContent current;
        object header;
        public Shell() { Items = new ElementList<ShellItem>(this); }
        public static Shell Current => Application.Current?.MainPage as Shell;
        public IList<ShellItem> Items { get; }
        public object FlyoutHeader { get => header; set { header = value; if (value is Element e) e.Parent = this; } }
        public Page CurrentPage => current?.Top;
        /// <summary>
        /// Only the page on show is a logical child here, not the shell's items as in
        /// Xamarin.Forms. Forms.Make walks this list, so renderers are made only for that page.
        /// </summary>
        public override IEnumerable<Element> LogicalChildren => One(CurrentPage);
        internal IEnumerable<ShellContent> Contents => Items.SelectMany(i => i.Items);

        internal void Show(ShellContent content)
        {
            current = content;
            PhoneScreen.ShowPage(CurrentPage);
        }

        public Task GoToAsync(string state)
        {
            // A route is found only if it equals a ShellContent's Route after slashes at both ends
            // are trimmed. A query string, "..", or a route registered elsewhere throws here,
            // whereas Shell handles them.
            var route = state.Trim('/');
            Show(Contents.FirstOrDefault(c => c.Route == route) ?? throw new ArgumentException($"unable to figure out route for: {state}", nameof(state)));
            return Task.CompletedTask;
        }

        public static void SetTabBarIsVisible(BindableObject obj, bool value) => obj.SetValue(BindableProperty.Generic("Shell.TabBarIsVisible"), value);
    }

    [ContentProperty("Items")]
    public class ShellItem : Element
    {
        public ShellItem() { Items = new ElementList<ShellContent>(this); }
        public IList<ShellContent> Items { get; }
    }

    public class FlyoutItem : ShellItem { }
    public class TabBar : ShellItem { }

    public class ShellContent : Element
    {
        Page page;
        internal readonly List<Page> Stack = new List<Page>();
        public string Title { get; set; }
        public string Route { get; set; }
        public DataTemplate ContentTemplate { get; set; }

        // The page is made from the template when first shown; pushed pages go on top of it.
        internal Page Top
        {
            get
            {
                lock (Stack) if (Stack.Count > 0) return Stack[Stack.Count - 1];
                return page ??= Adopt((Page)ContentTemplate.CreateContent());
            }
        }
    }
}
