// Stand-in for Xamarin.Forms.Xaml (not served here): builds a class's element tree from its embedded XAML
// at run time (elements, property elements, attached properties, content properties, markup extensions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Xml;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            var loader = new Loader(view, callingType.Assembly, null, new object[0]);
            loader.Fill(view, Loader.Find(callingType));
            if (view is Element e) e.Names = loader.Names;
            return view;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly | AttributeTargets.Module)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        /// <summary>
        /// The option is ignored here; Xamarin.Forms keeps it in the attribute's
        /// XamlCompilationOptions property.
        /// </summary>
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { }
    }

    /// <summary>
    /// Xamarin.Forms also defines Skip here, which this stub leaves out.
    /// </summary>
    [Flags]
    public enum XamlCompilationOptions { Compile = 2 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath) { }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message) : base(message) { }
    }

    sealed class Loader
    {
        static readonly XNamespace XF = "http://xamarin.com/schemas/2014/forms", X = "http://schemas.microsoft.com/winfx/2009/xaml";
        static readonly Dictionary<string, XElement> docs = new Dictionary<string, XElement>();
        static readonly HashSet<Assembly> read = new HashSet<Assembly>();
        static readonly Dictionary<(Type, string), PropertyInfo> props = new Dictionary<(Type, string), PropertyInfo>();
        readonly object root;
        readonly Assembly asm;
        readonly Loader outer;
        readonly List<object> stack; // the objects being built, outermost first
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();

        internal Loader(object root, Assembly asm, Loader outer, IEnumerable<object> stack)
        {
            this.root = root; this.asm = asm; this.outer = outer; this.stack = stack.ToList();
        }

        // The embedded .xaml whose x:Class is the type.
        internal static XElement Find(Type type)
        {
            lock (docs)
            {
                if (read.Add(type.Assembly))
                    foreach (var name in type.Assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
                        using (var s = type.Assembly.GetManifestResourceStream(name))
                        {
                            var r = XDocument.Load(s, LoadOptions.SetLineInfo).Root;
                            if (r.Attribute(X + "Class") is XAttribute c) docs[c.Value] = r;
                        }
                return docs.TryGetValue(type.FullName, out var e) ? e : throw new XamlParseException($"No embedded XAML found for {type.FullName}");
            }
        }

        static XamlParseException Err(XObject at, string message) =>
            new XamlParseException(at is IXmlLineInfo i && i.HasLineInfo() ? $"Position {i.LineNumber}:{i.LinePosition}. {message}" : message);

        static void Try(XElement at, Action a)
        {
            try { a(); }
            catch (Exception x) when (!(x is XamlParseException)) { throw Err(at, (x.InnerException ?? x).Message); }
        }

        object Create(XElement e)
        {
            var n = e.Name.LocalName;
            if (n == "OnPlatform" || n == "OnIdiom") return OnValue(e);
            if (n == "DataTemplate" && e.Name.Namespace == XF)
            {
                var body = e.Elements().Single();
                var st = stack.ToArray();
                return new DataTemplate(() => new Loader(root, asm, this, st).Create(body));
            }
            var t = TypeIn(e.Name.Namespace, n, e);
            if (!e.HasElements && e.Value.Trim().Length > 0)
            {
                object v = null;
                Try(e, () => v = Conv(e.Value, t, this, e));
                return v;
            }
            object o = null;
            try { o = Activator.CreateInstance(t, true); }
            catch (TargetInvocationException x) { ExceptionDispatchInfo.Capture(x.InnerException).Throw(); }
            Fill(o, e);
            return o;
        }

        internal void Fill(object o, XElement e)
        {
            stack.Add(o);
            foreach (var a in e.Attributes())
            {
                if (a.IsNamespaceDeclaration) continue;
                // A repeated x:Name keeps the first object without complaint, whereas
                // Xamarin.Forms fails when a name is registered twice in one name scope.
                if (a.Name == X + "Name") Names.TryAdd(a.Value, o);
                if (a.Name.Namespace == XNamespace.None) Try(e, () => Set(o, a.Name.LocalName, Value(a.Value, e), e));
            }
            var content = o.GetType().GetCustomAttribute<ContentPropertyAttribute>()?.Name;
            foreach (var c in e.Elements())
            {
                var n = c.Name.LocalName;
                int d = n.IndexOf('.');
                if (d > 0)
                    foreach (var pe in c.Elements())
                    {
                        var v = Create(pe);
                        Try(pe, () => Add(o, n.Substring(d + 1), v, pe));
                    }
                else
                {
                    var v = Create(c);
                    if (o is ResourceDictionary rd)
                    {
                        var key = (string)c.Attribute(X + "Key") ?? (v is Style s ? (s.Class != null ? "." + s.Class : s.TargetType.FullName) : throw Err(c, "Resources need an x:Key"));
                        Try(c, () => rd.Add(key, v));
                    }
                    else Try(c, () => Add(o, content, v, c));
                }
            }
            stack.RemoveAt(stack.Count - 1);
        }

        // A child of a property element or the content: added to the property's list, or set as its value.
        void Add(object o, string name, object v, XElement at)
        {
            var list = name == null ? o as IList
                : Prop(o.GetType(), name) is PropertyInfo p && !(p.CanWrite && p.PropertyType.IsInstanceOfType(v)) ? p.GetValue(o) as IList : null;
            if (list != null) list.Add(v);
            else if (name != null) Set(o, name, v, at);
            else throw Err(at, $"{o.GetType().Name} has no content property");
        }

        /// <summary>
        /// When no event, bindable property or writable property matches on a BindableObject, the
        /// value is kept under a generic property here, where Xamarin.Forms rejects the unknown
        /// attribute with a parse error.
        /// </summary>
        void Set(object o, string name, object v, XElement at)
        {
            var t = o.GetType();
            int d = name.IndexOf('.');
            if (d > 0)
                SetBP((BindableObject)o, Field(TryType(name.Substring(0, d), at), name.Substring(d + 1)) ?? BindableProperty.Generic(name), v, at);
            else if (o is Setter setter && name == "Property")
                setter.Property = SetterProperty((string)v, at);
            else if (t.GetEvent(name) is EventInfo ev)
            {
                var m = root.GetType().GetMethod((string)v, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw Err(at, $"No method {v} found on type {root.GetType()}");
                ev.AddEventHandler(o, Delegate.CreateDelegate(ev.EventHandlerType, root, m));
            }
            else if (Field(t, name) is BindableProperty bp) SetBP((BindableObject)o, bp, v, at);
            else if (Prop(t, name) is PropertyInfo p && p.CanWrite) p.SetValue(o, Conv(v, p.PropertyType, this, at));
            else if (o is BindableObject b) SetBP(b, BindableProperty.Generic(name), v, at);
            else throw Err(at, $"Cannot assign property \"{name}\": Property does not exist, or is not assignable, or mismatching type between value and property");
        }

        void SetBP(BindableObject b, BindableProperty p, object v, XElement at)
        {
            if (v is BindingBase binding) b.SetBinding(p, binding);
            else b.SetValue(p, Conv(v, p.ReturnType, this, at));
        }

        static BindableProperty Field(Type t, string name) =>
            t?.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy)?.GetValue(null) as BindableProperty;

        internal static PropertyInfo Prop(Type t, string name)
        {
            lock (props)
                return props.TryGetValue((t, name), out var p) ? p
                    : props[(t, name)] = t.GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(x => x.Name == name && x.GetIndexParameters().Length == 0);
        }

        // "TextColor" on the TargetType of the style or trigger around it; "Label.TextColor" on Label.
        BindableProperty SetterProperty(string name, XElement at)
        {
            int d = name.IndexOf('.');
            var t = d > 0 ? TryType(name.Substring(0, d), at)
                : stack.AsEnumerable().Reverse().Select(o => (o as Style)?.TargetType ?? (o as DataTrigger)?.TargetType).FirstOrDefault(x => x != null);
            return Field(t, name.Substring(d + 1)) ?? BindableProperty.Generic(name);
        }

        // OnPlatform / OnIdiom: the Android phone's value.
        object OnValue(XElement e)
        {
            // The Default value of OnPlatform and OnIdiom is ignored here, so with no Android or
            // Phone match the result is null; Xamarin.Forms falls back to Default.
            var on = e.Elements().FirstOrDefault(o => ((string)o.Attribute("Platform") ?? "").Contains("Android") || (string)o.Attribute("Idiom") == "Phone");
            var s = (string)on?.Attribute("Value") ?? (string)on?.Attribute("Android") ?? (string)e.Attribute("Android") ?? (string)e.Attribute("Phone");
            var t = TryType((string)e.Attribute(X + "TypeArguments") ?? "x:String", e);
            return s == null || t == null ? s : Conv(s, t, this, e);
        }

        Type TypeIn(XNamespace ns, string name, XObject at)
        {
            var n = ns?.NamespaceName ?? "";
            Type t = null;
            if (ns == XF) t = typeof(Element).Assembly.GetType("Xamarin.Forms." + name);
            else if (ns == X) t = name == "String" ? typeof(string) : null;
            else if (n.StartsWith("clr-namespace:"))
            {
                var parts = n.Substring(14).Split(';');
                var a = parts.Length > 1 ? Assembly.Load(parts[1].Substring(parts[1].IndexOf('=') + 1)) : asm;
                t = a.GetType(parts[0] + "." + name);
            }
            return t ?? throw Err(at, $"Type {name} not found in xmlns {n}");
        }

        Type TypeOf(string q, XElement at)
        {
            q = q.Trim();
            int c = q.IndexOf(':');
            return TypeIn(c < 0 ? at.GetDefaultNamespace() : at.GetNamespaceOfPrefix(q.Substring(0, c)), q.Substring(c + 1), at);
        }

        Type TryType(string q, XElement at)
        {
            try { return TypeOf(q, at); } catch (XamlParseException) { return null; }
        }

        object Value(string s, XElement at)
        {
            if (s.StartsWith("{}")) return s.Substring(2);
            int i = 0;
            return s.StartsWith("{") ? Ext(s, ref i, at) : s;
        }

        // {Name positional, Key=Value, Key={Nested ...}}
        object Ext(string s, ref int i, XElement at)
        {
            // Quoted values are not recognised, so a comma or brace inside quotes ends the value
            // early; the Xamarin.Forms markup parser accepts single-quoted values.
            int k = ++i;
            while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] != '}') i++;
            var name = s.Substring(k, i - k);
            var args = new List<KeyValuePair<string, object>>();
            while (i < s.Length && s[i] != '}')
            {
                if (s[i] == ',' || char.IsWhiteSpace(s[i])) { i++; continue; }
                string key = null;
                k = i;
                while (i < s.Length && "=,{}".IndexOf(s[i]) < 0) i++;
                if (i < s.Length && s[i] == '=')
                {
                    key = s.Substring(k, i - k).Trim();
                    while (char.IsWhiteSpace(s[++i])) { }
                }
                else i = k;
                object v;
                if (s[i] == '{') v = Ext(s, ref i, at);
                else
                {
                    k = i;
                    while (i < s.Length && s[i] != ',' && s[i] != '}') i++;
                    v = s.Substring(k, i - k).Trim();
                }
                args.Add(new KeyValuePair<string, object>(key, v));
            }
            i++;
            return Provide(name, args, at);
        }

        object Provide(string name, List<KeyValuePair<string, object>> args, XElement at)
        {
            int c = name.IndexOf(':');
            var ns = c < 0 ? at.GetDefaultNamespace() : at.GetNamespaceOfPrefix(name.Substring(0, c));
            name = name.Substring(c + 1);
            var positional = name == "Binding" ? "Path" : name == "StaticResource" ? "Key" : name == "Reference" ? "Name" : name == "Static" ? "Member" : "TypeName";
            object A(string key) => args.FirstOrDefault(a => (a.Key ?? positional) == key).Value;
            if (ns == X)
                switch (name)
                {
                    case "Reference":
                        for (var l = this; l != null; l = l.outer) if (l.Names.TryGetValue((string)A("Name"), out var r)) return r;
                        throw Err(at, $"Can not find the object referenced by `{A("Name")}`");
                    case "Type": return TypeOf((string)A("TypeName"), at);
                    case "Null": return null;
                    case "Static":
                        var m = (string)A("Member");
                        int d = m.LastIndexOf('.');
                        var t = TypeOf(m.Substring(0, d), at);
                        var member = m.Substring(d + 1);
                        return t.GetField(member)?.GetValue(null) ?? t.GetProperty(member)?.GetValue(null) ?? throw Err(at, $"No static member found for {m}");
                }
            if (ns == XF)
                switch (name)
                {
                    case "StaticResource": return Resource((string)A("Key"), at);
                    // Only Path, Source and Mode are read; Converter, ConverterParameter,
                    // StringFormat, FallbackValue and the other arguments that Xamarin.Forms'
                    // Binding extension accepts are dropped.
                    case "Binding": return new Binding { Path = (string)A("Path"), Source = A("Source"), Mode = A("Mode") is string mode ? Enum.Parse<BindingMode>(mode) : BindingMode.Default };
                    case "DataTemplate": return new DataTemplate(TypeOf((string)A("TypeName"), at));
                }
            // any other type used as an extension (RelativeSource, ConstraintExpression, ScaleAnimation): made and given its properties
            var o = Activator.CreateInstance(TypeIn(ns, name, at), true);
            foreach (var a in args) Set(o, a.Key, a.Value, at);
            return o;
        }

        // Through the resources of the objects being built, then their parents and the application's; missing: throws, as in Forms.
        object Resource(string key, XElement at)
        {
            for (int i = stack.Count - 1; i >= 0; i--)
            {
                var r = stack[i] as ResourceDictionary ?? (stack[i] as VisualElement)?.res ?? (stack[i] as Application)?.Resources;
                if (r != null && r.TryGetValue(key, out var v)) return v;
            }
            return Res.TryFind(root as Element, key, out var w) ? w : throw Err(at, $"StaticResource not found for key {key}");
        }

        // Attribute text to the property's type; other values as they are or through IConvertible.
        internal static object Conv(object v, Type t, Loader l = null, XElement at = null)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            t = Nullable.GetUnderlyingType(t) ?? t;
            var inv = CultureInfo.InvariantCulture;
            if (t == typeof(string)) return Convert.ToString(v, inv);
            if (v is string s)
            {
                s = s.Trim();
                if (t.IsEnum) return Enum.Parse(t, s, true);
                if (t == typeof(Type)) return l.TypeOf(s, at);
                if (t == typeof(Color) && s.StartsWith("#")) return Color.Hex(s);
                if (t == typeof(ImageSource)) return (ImageSource)s;
                if (t == typeof(WebViewSource)) return new UrlWebViewSource { Url = s };
                if (t == typeof(CornerRadius)) return new CornerRadiusTypeConverter().ConvertFromInvariantString(s);
                if (t == typeof(Thickness))
                {
                    var n = s.Split(',').Select(x => double.Parse(x, inv)).ToArray();
                    return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
                }
                if (t == typeof(GridLength))
                    return s == "Auto" ? new GridLength(1, 'a') : s.EndsWith("*") ? new GridLength(s == "*" ? 1 : double.Parse(s.TrimEnd('*'), inv), '*') : new GridLength(double.Parse(s, inv), ' ');
                if (t.GetField(s, BindingFlags.Public | BindingFlags.Static) is FieldInfo f && f.FieldType == t) return f.GetValue(null); // Color, LayoutOptions, Easing names
                if (t == typeof(double) && !double.TryParse(s, NumberStyles.Float, inv, out _)) return Device.GetNamedSize(Enum.Parse<NamedSize>(s), null);
            }
            return Convert.ChangeType(v, t, inv);
        }
    }
}
