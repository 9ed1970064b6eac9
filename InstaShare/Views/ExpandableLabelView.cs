/*
 * Stacks a bold title label over a text label that starts hidden; each tap on the title flips the
 * text's visibility.
 */
using Xamarin.Forms;

namespace InstaShare.Views
{
    /**
     * ExpandableLabelView shows a question (Title); a tap on it shows or hides its answer (Text).
     */
    public class ExpandableLabelView : ContentView
    {
        private readonly Label titleLabel = new Label { FontAttributes = FontAttributes.Bold };
        private readonly Label textLabel = new Label { IsVisible = false };

        public string Title
        {
            get => titleLabel.Text;
            set => titleLabel.Text = value;
        }

        public string Text
        {
            get => textLabel.Text;
            set => textLabel.Text = value;
        }

        public ExpandableLabelView()
        {
            var tapGestureRecognizer = new TapGestureRecognizer();
            // The recognizer sits on the title only, so tapping the shown text does not hide it.
            tapGestureRecognizer.Tapped += (sender, e) => textLabel.IsVisible = !textLabel.IsVisible;
            titleLabel.GestureRecognizers.Add(tapGestureRecognizer);
            Content = new StackLayout { Children = { titleLabel, textLabel } };
        }
    }
}
