// Stand-in for the Xamarin.CommunityToolkit package: popups. There is no screen, so showing a
// popup parents it to the current page and raises BasePopup.Shown for the host to see it.
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(Content))]
    public abstract class BasePopup : VisualElement
    {
        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(BasePopup), propertyChanged: OnContentChanged);

        public static readonly BindableProperty SizeProperty =
            BindableProperty.Create(nameof(Size), typeof(Size), typeof(BasePopup), default(Size));

        /// <summary>Raised with the popup as sender each time a popup is shown.</summary>
        public static event EventHandler Shown;

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        [TypeConverter(typeof(SizeTypeConverter))]
        public Size Size
        {
            get => (Size)GetValue(SizeProperty);
            set => SetValue(SizeProperty, value);
        }

        internal void Show(Element parent)
        {
            Parent = parent;
            Shown?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (Content != null)
            {
                SetInheritedBindingContext(Content, BindingContext);
            }
        }

        private static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var popup = (BasePopup)bindable;
            if (oldValue is View oldView)
            {
                oldView.Parent = null;
            }
            if (newValue is View newView)
            {
                newView.Parent = popup;
                SetInheritedBindingContext(newView, popup.BindingContext);
            }
        }
    }

    public class Popup<T> : BasePopup
    {
        private readonly TaskCompletionSource<T> _result =
            new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);

        /// <summary>Completes with the value given to Dismiss.</summary>
        public Task<T> Result => _result.Task;

        /// <summary>
        /// This only completes Result, and a second call is ignored. In the toolkit, Dismiss also
        /// closes the popup and raises its Dismissed event; neither exists here.
        /// </summary>
        public void Dismiss(T result)
        {
            _result.TrySetResult(result);
        }
    }

    public class Popup : Popup<object>
    {
    }

    /// <summary>Reads a Size from XAML as "width,height".</summary>
    public class SizeTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            var parts = value?.Split(',');
            if (parts?.Length == 2
                && double.TryParse(parts[0], NumberStyles.Number, CultureInfo.InvariantCulture, out var width)
                && double.TryParse(parts[1], NumberStyles.Number, CultureInfo.InvariantCulture, out var height))
            {
                return new Size(width, height);
            }
            throw new InvalidOperationException($"Cannot convert \"{value}\" into {typeof(Size)}");
        }
    }
}
