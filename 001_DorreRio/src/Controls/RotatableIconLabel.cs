/*
 * A Label that can keep spinning. Setting IsRotating to true starts a loop that turns the label a
 * full circle and then snaps it back, over and over. Setting it to false cancels that loop through
 * a CancellationTokenSource kept on the instance.
 */
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DorreRio.Controls
{
    public class RotatableIconLabel : Label
    {
        public RotatableIconLabel()
        {
        }

        public bool IsRotating
        {
            get => (bool)GetValue(IsRotatingProperty);
            set
            {
                // Skips SetValue when the value is unchanged, so a repeated true never starts a
                // second spin loop.
                if (IsRotating == value)
                {
                    return;
                }

                SetValue(IsRotatingProperty, value);
            }
        }

        public string CustomName
        {
            get => (string)GetValue(CustomNameProperty);
            set
            {
                SetValue(CustomNameProperty, value);
            }
        }

        public static BindableProperty IsRotatingProperty =
           BindableProperty.Create(nameof(IsRotating), typeof(bool), typeof(RotatableIconLabel), false, propertyChanged: IsRotatingChanged);

        /// <summary>
        /// Runs after IsRotating changes. On true it starts the loop with a 1200 ms turn, which is
        /// 360 / 1.2 = 300 degrees per second. The task is not awaited, so this method returns
        /// while the loop keeps running.
        /// </summary>
        static void IsRotatingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var element = bindable as RotatableIconLabel;
            if (element == null)
            {
                return;
            }

            if ((bool)newValue)
            {
                // A fresh source on every start, so a token cancelled by an earlier stop cannot
                // end the new loop at once.
                element.cancellationTokenSource = new CancellationTokenSource();
                RotateContinously(element, element.cancellationTokenSource.Token, 1200);
            }
            else
            {
                // Only asks the loop to stop. The turn already in progress finishes before the
                // loop checks the token again.
                element.cancellationTokenSource.Cancel();
            }
        }

        public static BindableProperty CustomNameProperty =
         BindableProperty.Create(nameof(CustomName), typeof(string), typeof(RotatableIconLabel), string.Empty);

        /// <summary>
        /// Holds the source for the loop currently running, and is replaced each time rotation
        /// starts.
        /// </summary>
        CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        static async Task RotateContinously(VisualElement element, CancellationToken cancellationToken, uint animationDuration = 800, Easing animationEasingFunction = null)
        {
            // The token is checked only between turns, never in the middle of one.
            while (!cancellationToken.IsCancellationRequested)
            {
                await element.RotateTo(360, animationDuration, animationEasingFunction ?? Easing.Linear);
                // A zero-length rotation back to 0, so the next turn again covers the full 360
                // degrees.
                await element.RotateTo(0, 0);
            }
        }
    }
}
