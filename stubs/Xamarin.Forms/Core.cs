// Stand-in for Xamarin.Forms (not served here): bindable objects, bindings, elements, styles, resources,
// commands and the values the app uses. Nothing is laid out or drawn; the host reads the element tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms.Xaml;

[assembly: InternalsVisibleTo("AndroidHost")]
[assembly: InternalsVisibleTo("Rg.Plugins.Popup")]
[assembly: InternalsVisibleTo("DLToolkit.Forms.Controls.FlowListView")]

namespace Xamarin.Forms
{
    public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
    public delegate void CollectionSynchronizationCallback(IEnumerable collection, object context, Action accessMethod, bool writeAccess);
    public enum BindingMode { Default, TwoWay, OneWay }

    public sealed class BindableProperty
    {
        static readonly Dictionary<string, BindableProperty> generic = new Dictionary<string, BindableProperty>();
        internal string PropertyName;
        internal Type ReturnType;
        internal object DefaultValue;
        internal BindingMode Mode;
        internal BindingPropertyChangedDelegate Changed;

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, BindingPropertyChangedDelegate propertyChanged = null) => new BindableProperty
        {
            PropertyName = propertyName, ReturnType = returnType, Mode = defaultBindingMode, Changed = propertyChanged,
            DefaultValue = defaultValue ?? (returnType.IsValueType ? Activator.CreateInstance(returnType) : null)
        };

        // A property that only the XAML sets (a visual attribute, an attached property): kept by name, untyped.
        internal static BindableProperty Generic(string name)
        {
            lock (generic) return generic.TryGetValue(name, out var p) ? p : generic[name] = Create(name, typeof(object), null);
        }
    }

    public class BindableObject : INotifyPropertyChanged
    {
        sealed class Slot { public object Local, Styled; public bool HasLocal, HasStyled; public BindingExpression Binding; }
        readonly Dictionary<BindableProperty, Slot> slots = new Dictionary<BindableProperty, Slot>();
        object context;
        internal bool OwnContext;
        public event PropertyChangedEventHandler PropertyChanged;

        public object BindingContext { get => context; set { OwnContext = true; SetContext(value); } }

        internal void SetContext(object value)
        {
            if (ReferenceEquals(context, value)) return;
            context = value;
            Rebind(false);
            OnPropertyChanged(nameof(BindingContext));
            foreach (var child in ContextChildren.ToArray()) if (!child.OwnContext) child.SetContext(value);
        }

        internal virtual IEnumerable<BindableObject> ContextChildren => Enumerable.Empty<BindableObject>();
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        Slot SlotOf(BindableProperty p)
        {
            lock (slots) { if (!slots.TryGetValue(p, out var s)) slots[p] = s = new Slot(); return s; }
        }

        public object GetValue(BindableProperty property)
        {
            Slot s;
            lock (slots) slots.TryGetValue(property, out s);
            return s == null ? property.DefaultValue : s.HasLocal ? s.Local : s.HasStyled ? s.Styled : property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object value) => Set(property, value, 0);

        // how: 0 set by code or XAML, 1 by its binding, 2 by a style
        internal void Set(BindableProperty p, object value, int how)
        {
            value = Loader.Conv(value, p.ReturnType);
            var s = SlotOf(p);
            var old = GetValue(p);
            if (how == 2) { s.Styled = value; s.HasStyled = true; } else { s.Local = value; s.HasLocal = true; }
            var now = GetValue(p);
            if (Equals(old, now)) return;
            p.Changed?.Invoke(this, old, now);
            OnPropertyChanged(p.PropertyName);
            if (how == 0) s.Binding?.Back(now);
        }

        internal void ClearStyled()
        {
            lock (slots) foreach (var s in slots.Values) { s.HasStyled = false; s.Styled = null; }
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            var s = SlotOf(targetProperty);
            s.Binding?.Detach();
            (s.Binding = new BindingExpression(this, targetProperty, (Binding)binding)).Apply();
        }

        // Its bindings and those below it end: the views made for list items are made anew.
        internal void Unbind()
        {
            lock (slots) foreach (var s in slots.Values) s.Binding?.Detach();
            foreach (var child in ContextChildren) child.Unbind();
        }

        internal void Rebind(bool relativeOnly)
        {
            BindingExpression[] all;
            lock (slots) all = slots.Values.Select(s => s.Binding).Where(b => b != null && (!relativeOnly || b.B.Source is RelativeSource)).ToArray();
            foreach (var b in all) b.Apply();
        }
    }

    public abstract class BindingBase
    {
        internal static readonly ConditionalWeakTable<IEnumerable, Action<Action>> Sync = new ConditionalWeakTable<IEnumerable, Action<Action>>();
        public BindingMode Mode { get; set; }

        public static void EnableCollectionSynchronization(IEnumerable collection, object context, CollectionSynchronizationCallback callback)
        {
            Sync.AddOrUpdate(collection, a => callback(collection, context, a, false));
        }
    }

    public sealed class Binding : BindingBase
    {
        public string Path { get; set; }
        public object Source { get; set; }
    }

    public sealed class RelativeSource
    {
        public Type AncestorType { get; set; }
    }

    // A binding set on one property of one object: follows INotifyPropertyChanged along its path.
    sealed class BindingExpression
    {
        readonly BindableObject target;
        readonly BindableProperty prop;
        internal readonly Binding B;
        readonly List<(INotifyPropertyChanged, PropertyChangedEventHandler)> subs = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
        object leaf;
        PropertyInfo leafProp;

        internal BindingExpression(BindableObject t, BindableProperty p, Binding b) { target = t; prop = p; B = b; }

        internal void Detach()
        {
            lock (subs) { foreach (var (o, h) in subs) o.PropertyChanged -= h; subs.Clear(); }
        }

        internal void Apply()
        {
            object cur;
            lock (subs)
            {
                Detach();
                cur = B.Source is RelativeSource r ? Ancestor(r.AncestorType) : B.Source ?? target.BindingContext;
                var path = string.IsNullOrEmpty(B.Path) || B.Path == "." ? new string[0] : B.Path.Split('.');
                leaf = null; leafProp = null;
                for (int i = 0; i < path.Length; i++)
                {
                    if (cur == null) return;
                    var name = path[i];
                    if (cur is INotifyPropertyChanged n)
                    {
                        PropertyChangedEventHandler h = (s, e) => { if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name) Apply(); };
                        n.PropertyChanged += h;
                        subs.Add((n, h));
                    }
                    var pi = Loader.Prop(cur.GetType(), name);
                    if (pi == null) return;
                    leaf = cur; leafProp = pi;
                    cur = pi.GetValue(cur);
                }
                if (path.Length == 0 && cur == null) return;
            }
            target.Set(prop, cur, 1);
        }

        object Ancestor(Type type)
        {
            // Each ancestor is matched by the type of its BindingContext only, as in
            // Xamarin.Forms' FindAncestorBindingContext mode; nothing here matches the ancestor
            // element itself, as FindAncestor mode does there.
            for (var e = (target as Element)?.Parent; e != null; e = e.Parent)
                if (type.IsInstanceOfType(e.BindingContext)) return e.BindingContext;
            return null;
        }

        internal void Back(object value)
        {
            if ((B.Mode == BindingMode.Default ? prop.Mode : B.Mode) == BindingMode.TwoWay && leafProp != null && leafProp.CanWrite)
                leafProp.SetValue(leaf, Loader.Conv(value, leafProp.PropertyType));
        }
    }

    public class Element : BindableObject
    {
        Element parent;
        internal Dictionary<string, object> Names;

        public Element Parent
        {
            get => parent;
            set
            {
                parent = value;
                if (!OwnContext) SetContext(value?.BindingContext);
                Rebind(true);
                OnParentSet();
            }
        }

        internal virtual void OnParentSet() { }

        // Children in tree order (layout children, content, cells, the views made for list items, the shell's page).
        public virtual IEnumerable<Element> LogicalChildren => Enumerable.Empty<Element>();
        internal override IEnumerable<BindableObject> ContextChildren => LogicalChildren;
        internal static IEnumerable<Element> One(Element e) => e == null ? Enumerable.Empty<Element>() : new[] { e };

        internal T Adopt<T>(T child) where T : Element
        {
            if (child != null) child.Parent = this;
            return child;
        }

        internal static IEnumerable<Element> Tree(Element e) => new[] { e }.Concat(e.LogicalChildren.SelectMany(Tree));
    }

    public static class NameScopeExtensions
    {
        /// <summary>
        /// Only this element's own names are searched, and an element with none gives default;
        /// Xamarin.Forms looks for the nearest name scope through the parents and throws when there
        /// is none.
        /// </summary>
        public static T FindByName<T>(this Element element, string name) =>
            element.Names != null && element.Names.TryGetValue(name, out var v) ? (T)v : default;
    }

    // A list whose items get the owner as their parent.
    sealed class ElementList<T> : Collection<T> where T : Element
    {
        readonly Element owner;
        internal ElementList(Element o) { owner = o; }
        /// <summary>
        /// Only inserted items are adopted: an item set through the indexer is not, and a removed
        /// item keeps its Parent, whereas Xamarin.Forms clears the parent of a child it removes.
        /// </summary>
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); owner.Adopt(item); }
    }

    public class VisualElement : Element
    {
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement));
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create("HeightRequest", typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create("WidthRequest", typeof(double), typeof(VisualElement), -1d);
        /// <summary>
        /// No coercion is set here, so an Opacity outside 0 to 1 is kept as given, while
        /// Xamarin.Forms clamps it into that range.
        /// </summary>
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);

        Style style;
        bool explicitStyle;
        internal ResourceDictionary res;

        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public double TranslationX { get; set; }
        public double TranslationY { get; set; }
        /// <summary>
        /// These are fixed values because nothing is laid out; in Xamarin.Forms they follow the
        /// layout pass.
        /// </summary>
        public double X => 0;
        public double Width => -1;
        public double Height => -1;
        public IList<DataTrigger> Triggers { get; } = new List<DataTrigger>();
        public ResourceDictionary Resources { get => res ??= new ResourceDictionary(); set => res = value; }

        public Style Style
        {
            get => style;
            set { explicitStyle = true; ApplyStyle(value); }
        }

        void ApplyStyle(Style s)
        {
            style = s;
            ClearStyled();
            s?.Apply(this);
        }

        internal override void OnParentSet()
        {
            // An implicit style is looked up once, when the parent is set, and only by the exact
            // type's full name, so ApplyToDerivedTypes has no effect here, unlike Xamarin.Forms.
            if (!explicitStyle && style == null && Res.TryFind(this, GetType().FullName, out var v) && v is Style s) ApplyStyle(s);
        }
    }

    static class Res
    {
        // Through the element and its parents, then the application's resources.
        internal static bool TryFind(Element e, string key, out object value)
        {
            for (; e != null; e = e.Parent)
            {
                var r = (e as VisualElement)?.res ?? (e as Application)?.Resources;
                if (r != null && r.TryGetValue(key, out value)) return true;
            }
            value = null;
            return Application.Current?.Resources?.TryGetValue(key, out value) == true;
        }
    }

    [ContentProperty("Setters")]
    public sealed class Style
    {
        internal Style() { }
        public Style(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; set; }
        public Style BasedOn { get; set; }
        public string Class { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();

        internal void Apply(BindableObject o)
        {
            BasedOn?.Apply(o);
            foreach (var s in Setters) o.Set(s.Property, s.Value, 2);
        }
    }

    [ContentProperty("Value")]
    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
        public string TargetName { get; set; }
    }

    // Kept, not applied.
    [ContentProperty("Setters")]
    public sealed class DataTrigger
    {
        public Type TargetType { get; set; }
        public BindingBase Binding { get; set; }
        public object Value { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    public sealed class VisualStateGroupList : List<VisualStateGroup> { }

    [ContentProperty("States")]
    public sealed class VisualStateGroup
    {
        /// <summary>
        /// The states are only stored; nothing here switches between them, unlike Xamarin.Forms'
        /// VisualStateManager, which applies a state's setters when it becomes current.
        /// </summary>
        public IList<VisualState> States { get; } = new List<VisualState>();
    }

    public sealed class VisualState
    {
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    public class ResourceDictionary
    {
        readonly Dictionary<string, object> items = new Dictionary<string, object>();
        public ICollection<ResourceDictionary> MergedDictionaries { get; } = new List<ResourceDictionary>();

        public void Add(string key, object value) { lock (items) items.Add(key, value); }

        public object this[string index] => TryGetValue(index, out var v) ? v : throw new KeyNotFoundException($"The resource '{index}' is not present in the dictionary.");

        public bool TryGetValue(string key, out object value)
        {
            lock (items) if (items.TryGetValue(key, out value)) return true;
            foreach (var m in MergedDictionaries.Reverse()) if (m.TryGetValue(key, out value)) return true;
            return false;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    public sealed class DataTemplate
    {
        readonly Func<object> make;
        public DataTemplate(Type type) { make = () => Activator.CreateInstance(type); }
        internal DataTemplate(Func<object> loadTemplate) { make = loadTemplate; }
        public object CreateContent() => make();
    }

    public class Command : ICommand
    {
        readonly Action<object> run;
        public Command(Action execute) : this(_ => execute()) { }
        internal Command(Action<object> execute) { run = execute; }
        /// <summary>
        /// Nothing raises this event and CanExecute is always true; Xamarin.Forms' Command can take
        /// a canExecute function and raises this event from ChangeCanExecute.
        /// </summary>
        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => run(parameter);
    }

    public sealed class Command<T> : Command
    {
        public Command(Action<T> execute) : base(o => execute((T)o)) { }
    }

    public static class Device
    {
        static readonly double[] sizes = { 14, 10, 14, 17, 22, 16, 96, 24, 16, 12 };
        /// <summary>
        /// The target type is ignored and each size is a fixed number from the table; in
        /// Xamarin.Forms the platform chooses it.
        /// </summary>
        public static double GetNamedSize(NamedSize size, Type targetElementType) => sizes[(int)size];
    }

    public static class ViewExtensions
    {
        /// <summary>
        /// Opacity is set at once, ignoring length and easing, and the task is already done;
        /// Xamarin.Forms animates over length milliseconds and gives true if the animation is
        /// cancelled.
        /// </summary>
        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
        {
            view.Opacity = opacity;
            return Task.FromResult(false);
        }

        /// <summary>
        /// As with FadeTo here, the translation jumps to x and y with no animation, and
        /// TranslationX and TranslationY raise no PropertyChanged, unlike Xamarin.Forms' bindable
        /// ones.
        /// </summary>
        public static Task<bool> TranslateTo(this VisualElement view, double x, double y, uint length = 250, Easing easing = null)
        {
            view.TranslationX = x;
            view.TranslationY = y;
            return Task.FromResult(false);
        }
    }

    // Stand-in only: what the phone's screen shows goes to the host.
    public static class PhoneScreen
    {
        public static event Action<string> Shown;
        public static event Action<Page> PageShown;
        public static Application LoadedApplication { get; private set; }

        public static void Show(string line)
        {
            var h = Shown;
            if (h == null) Console.WriteLine(line); else h(line);
        }

        // LoadedApplication is set once the first page has been made and shown: the start is over.
        public static void Load(Application app)
        {
            if (app.MainPage is Shell s) s.Show(s.Contents.First()); else ShowPage(app.MainPage);
            app.SendStart();
            LoadedApplication = app;
        }

        internal static void ShowPage(Page page)
        {
            if (page == null) return;
            page.SendAppearing();
            PageShown?.Invoke(page);
            foreach (var w in Element.Tree(page).OfType<WebView>())
                if (w.GetValue(WebView.SourceProperty) is UrlWebViewSource u) Show("[web] " + u.Url);
        }
    }

    public readonly struct Color
    {
        readonly double r, g, b, a;
        public Color(double r, double g, double b, double a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static readonly Color Transparent = new Color(1, 1, 1, 0), White = new Color(1, 1, 1), Black = new Color(0, 0, 0),
            Orange = Hex("FFA500"), Green = Hex("008000"), Navy = Hex("000080"), Gray = Hex("808080"), CadetBlue = Hex("5F9EA0"),
            LightBlue = Hex("ADD8E6"), Red = Hex("FF0000");

        // #RGB, #ARGB, #RRGGBB, #AARRGGBB
        internal static Color Hex(string s)
        {
            s = s.TrimStart('#');
            if (s.Length < 5) s = string.Concat(s.Select(c => $"{c}{c}"));
            var v = Convert.ToUInt32(s.Length == 6 ? "FF" + s : s, 16);
            return new Color((v >> 16 & 255) / 255.0, (v >> 8 & 255) / 255.0, (v & 255) / 255.0, (v >> 24) / 255.0);
        }
    }

    public readonly struct Thickness
    {
        readonly double left, top, right, bottom;
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
        internal Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
        public Thickness(double left, double top, double right, double bottom) { this.left = left; this.top = top; this.right = right; this.bottom = bottom; }
    }

    public readonly struct CornerRadius
    {
        readonly double radius;
        public CornerRadius(double uniformRadius) { radius = uniformRadius; }
    }

    public class CornerRadiusTypeConverter
    {
        public object ConvertFromInvariantString(string value) => new CornerRadius(double.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
    }

    public readonly struct LayoutOptions
    {
        readonly int alignment;
        readonly bool expands;
        LayoutOptions(int a, bool x) { alignment = a; expands = x; }
        public static readonly LayoutOptions Center = new LayoutOptions(1, false), CenterAndExpand = new LayoutOptions(1, true),
            End = new LayoutOptions(2, false), EndAndExpand = new LayoutOptions(2, true), Fill = new LayoutOptions(3, false),
            FillAndExpand = new LayoutOptions(3, true), StartAndExpand = new LayoutOptions(0, true);
    }

    // Auto ('a'), star ('*') or absolute (' ')
    public readonly struct GridLength
    {
        readonly double value;
        readonly char unit;
        internal GridLength(double v, char u) { value = v; unit = u; }
    }

    public sealed class Easing
    {
        /// <summary>
        /// These carry no easing function; in Xamarin.Forms each Easing wraps a function of time.
        /// </summary>
        public static readonly Easing SinIn = new Easing(), SinOut = new Easing(), SpringIn = new Easing(), SpringOut = new Easing();
    }

    public enum NamedSize { Default, Micro, Small, Medium, Large, Body, Header, Title, Subtitle, Caption }

    [Flags]
    public enum FontAttributes { None, Bold, Italic }

    public enum TextAlignment { Start, Center, End }

    public abstract class ImageSource
    {
        /// <summary>
        /// Any string becomes a FileImageSource here; Xamarin.Forms turns an absolute URI that is
        /// not a file URI into a UriImageSource.
        /// </summary>
        public static implicit operator ImageSource(string source) => new FileImageSource { File = source };
    }

    public sealed class FileImageSource : ImageSource
    {
        public string File { get; set; }
    }

    public abstract class WebViewSource { }

    public sealed class UrlWebViewSource : WebViewSource
    {
        public string Url { get; set; }
    }
}
