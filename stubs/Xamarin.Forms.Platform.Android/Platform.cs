// Stand-in for Xamarin.Forms.Platform.Android: the activity that loads the Forms application (it goes
// to Xamarin.Forms.PhoneScreen), Forms.Init, and renderers: when a page is shown, each element of its
// tree whose type has an [assembly: ExportRenderer] gets its renderer, made once per element.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public Type Handler { get; }
        public Type Target { get; }
        public ExportRendererAttribute(Type handler, Type target) { Handler = handler; Target = target; }
    }

    public static class Forms
    {
        static Context context;
        static Dictionary<Type, Type> renderers;
        static readonly ConditionalWeakTable<Element, ViewRenderer> made = new ConditionalWeakTable<Element, ViewRenderer>();

        public static void Init(Context activity, Bundle bundle)
        {
            if (context == null) PhoneScreen.PageShown += Shown;
            context = activity;
        }

        static void Shown(Page page)
        {
            lock (made)
            {
                renderers ??= AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(a => a.GetCustomAttributes<ExportRendererAttribute>())
                    .GroupBy(a => a.Handler).ToDictionary(g => g.Key, g => g.Last().Target);
                Make(page);
            }
        }

        static void Make(Element element)
        {
            for (Type type = element.GetType(); type != null; type = type.BaseType)
                if (renderers.TryGetValue(type, out Type renderer))
                {
                    // A page type with an exported renderer is matched but gets no renderer here,
                    // because only views are made, whereas Xamarin.Forms makes renderers for pages
                    // too.
                    if (element is View view && !made.TryGetValue(element, out _))
                    {
                        var r = (ViewRenderer)Activator.CreateInstance(renderer, context);
                        made.Add(element, r);
                        r.SetElement(view);
                    }
                    break;
                }
            // Elements added after a page is shown get their renderer only when a page is shown
            // again, whereas Xamarin.Forms makes one as each child is added.
            foreach (Element child in element.LogicalChildren.ToArray()) Make(child);
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        protected void LoadApplication(Application application) => PhoneScreen.Load(application);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public TElement OldElement { get; }
        public TElement NewElement { get; }
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
    }

    public class ViewRenderer : global::Android.Views.View
    {
        public ViewRenderer(Context context) : base(context) { }
        public View Element { get; private set; }

        protected void SetNativeControl(global::Android.Views.View control) { } // nothing is drawn
        protected virtual void OnElementChanged(ElementChangedEventArgs<View> e) { }

        internal void SetElement(View element)
        {
            View old = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<View>(old, element));
        }
    }
}
