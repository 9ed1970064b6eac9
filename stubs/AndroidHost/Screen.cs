// Stand-in for the phone's screen (the Forms stand-in draws nothing): the top popup or the current page as text,
// one line per visible text in tree order, and taps on those texts.
using System.Collections.Generic;
using System.Linq;
using DLToolkit.Forms.Controls;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace AndroidHost
{
    public static class Screen
    {
        static Shell Shell => PopupNavigation.Instance.PopupStack.Count == 0 ? PhoneScreen.LoadedApplication?.MainPage as Shell : null;

        static Page Top
        {
            get
            {
                var popups = PopupNavigation.Instance.PopupStack;
                var main = PhoneScreen.LoadedApplication?.MainPage;
                return popups.Count > 0 ? popups[popups.Count - 1] : main is Shell s ? s.CurrentPage : main;
            }
        }

        // == page class ==, the shell's menu, then each visible label, button and image.
        public static string Render()
        {
            var page = Top;
            if (page == null) return "";
            var lines = new List<string> { $"== {page.GetType().Name} ==" };
            if (Shell is Shell shell) lines.Add("[menu] " + string.Join(" | ", shell.Contents.Select(c => c.Title)));
            lines.AddRange(Texts(page).Select(t => t.Text));
            return string.Join("\n", lines);
        }

        static IEnumerable<(string Text, Element Element)> Texts(Element e)
        {
            if (e is VisualElement v && !v.IsVisible) yield break;
            var text = e is Label l ? (l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text)) : l.Text)
                : e is Button b ? b.Text
                : (e as Image)?.Source is FileImageSource f ? $"[{f.File}]"
                : (e as ImageButton)?.Source is FileImageSource g ? $"[{g.File}]" : null;
            if (!string.IsNullOrEmpty(text)) yield return (text, e);
            foreach (var c in e.LogicalChildren)
                foreach (var t in Texts(c)) yield return t;
        }

        // A menu entry switches the shell's content; a text is tapped on it or its nearest ancestor that takes taps.
        public static bool Tap(string text)
        {
            var shell = Shell;
            var entry = shell?.Contents.FirstOrDefault(c => c.Title == text);
            if (entry != null) { shell.Show(entry); return true; }
            var page = Top;
            var texts = page == null ? new List<(string Text, Element Element)>() : Texts(page).ToList();
            var hit = texts.FirstOrDefault(t => t.Text == text).Element ?? texts.FirstOrDefault(t => t.Text.Trim() == text.Trim()).Element;
            for (var e = hit; e != null; e = e.Parent)
            {
                var taps = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                if (taps?.Count > 0) { taps.ForEach(r => r.SendTapped((View)e)); break; }
                if (e is Button b) { b.SendClicked(); break; }
                if (e is ImageButton ib) { ib.SendClicked(); break; }
                if (e.Parent is FlowListView f) { f.FlowItemTappedCommand?.Execute(e.BindingContext); break; }
                if (e.Parent is ListView list) { list.Select(e.BindingContext); break; }
                if (e.Parent is CollectionView) break;
            }
            return hit != null;
        }

        // Closes the top popup, else pops the top page of the current navigation stack.
        public static void Back()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0) PopupNavigation.Instance.PopAsync();
            else Top?.Navigation.PopAsync();
        }
    }
}
