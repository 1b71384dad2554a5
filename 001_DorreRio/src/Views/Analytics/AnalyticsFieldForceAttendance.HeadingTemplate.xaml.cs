/*
 * Builds a data template that shows each bound item's Heading as a padded, size-16 label in the
 * app's primary color.
 */
using DorreRio.Helpers;
using DorreRio.Repositories;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    public partial class AnalyticsFieldForceAttendance : ContentPage
    {
        private static DataTemplate CreateHeadingTemplate()
        {
            // The factory runs for each item rendered, so no Label is shared between items.
            return new DataTemplate(() =>
            {
                var headingLabel = new Label
                {
                    FontSize = 16,
                    Padding = new Thickness(10, 15, 10, 5)
                };
                // Looks up "Heading" on each item's binding context.
                headingLabel.SetBinding(Label.TextProperty, "Heading");
                // A dynamic resource follows later changes to the "PrimaryColor" resource entry.
                headingLabel.SetDynamicResource(Label.TextColorProperty, "PrimaryColor");
                return headingLabel;
            });
        }
    }
}
