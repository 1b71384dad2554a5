// Stand-in for the Xamarin.CommunityToolkit package: a header that shows or hides its content
// when tapped.
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    /// <summary>
    /// The header is the first child of a plain StackLayout, and a tap only flips IsExpanded. The
    /// toolkit's Expander also animates the change and has Direction, Command and a Tapped event,
    /// none of which exist here.
    /// </summary>
    public class Expander : StackLayout
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(Expander), propertyChanged: OnHeaderChanged);

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(Expander), propertyChanged: OnContentChanged);

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(Expander), false, propertyChanged: OnIsExpandedChanged);

        private readonly TapGestureRecognizer _headerTap = new TapGestureRecognizer();

        public Expander()
        {
            Spacing = 0;
            _headerTap.Tapped += (sender, e) => IsExpanded = !IsExpanded;
        }

        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        private static void OnHeaderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var expander = (Expander)bindable;
            if (oldValue is View oldHeader)
            {
                oldHeader.GestureRecognizers.Remove(expander._headerTap);
                expander.Children.Remove(oldHeader);
            }
            if (newValue is View newHeader)
            {
                newHeader.GestureRecognizers.Add(expander._headerTap);
                expander.Children.Insert(0, newHeader);
            }
        }

        private static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var expander = (Expander)bindable;
            if (oldValue is View oldContent)
            {
                expander.Children.Remove(oldContent);
            }
            expander.UpdateContent();
        }

        private static void OnIsExpandedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((Expander)bindable).UpdateContent();
        }

        // The content is a child (and so is laid out and bound) only while expanded.
        private void UpdateContent()
        {
            var content = Content;
            if (content == null)
            {
                return;
            }
            if (IsExpanded && !Children.Contains(content))
            {
                Children.Add(content);
            }
            else if (!IsExpanded)
            {
                Children.Remove(content);
            }
        }
    }
}
