// Stand-in for Rg.Plugins.Popup (not served here): popup pages on a stack over the current page; pushing one
// shows it (OnAppearing, and the host is told), popping it hides it. No animation is played.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public ScaleAnimation Animation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center, Left, Right, Top, Bottom }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
    }

    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigationImpl();
        public static Task PushAsync(PopupPage page, bool animate = true) => Instance.PushAsync(page, animate);
        public static Task PopAsync(bool animate = true) => Instance.PopAsync(animate);

        sealed class PopupNavigationImpl : IPopupNavigation
        {
            readonly List<PopupPage> stack = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack { get { lock (stack) return stack.ToArray(); } }

            /// <summary>
            /// The animate argument and the page's Animation are ignored here; the real plugin
            /// plays the scale animation when animate is true.
            /// </summary>
            public async Task PushAsync(PopupPage page, bool animate = true)
            {
                lock (stack)
                {
                    if (stack.Contains(page)) throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                    stack.Add(page);
                }
                if (page.Parent == null) page.Parent = Application.Current;
                PhoneScreen.ShowPage(page);
            }

            /// <summary>
            /// The top page is only taken off the list and nothing hides it, while the real plugin
            /// also removes the page from the screen.
            /// </summary>
            public async Task PopAsync(bool animate = true)
            {
                lock (stack)
                {
                    if (stack.Count == 0) throw new IndexOutOfRangeException("No Page in PopupStack");
                    stack.RemoveAt(stack.Count - 1);
                }
            }
        }
    }
}
