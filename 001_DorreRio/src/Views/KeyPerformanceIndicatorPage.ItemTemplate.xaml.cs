/*
 * Builds in code the view shown for each key performance indicator item: the title and weightage
 * on the top row, and the item's sub-items listed beneath. Every control takes its values from
 * bindings, so the view shows data only once its BindingContext is set to an item. Styles come
 * from FindStaticResource, so the named keys must exist in page or application resources before
 * the template is built.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    public partial class KeyPerformanceIndicatorPage : ContentPage
    {
        /// <summary>
        /// Returns a new Grid on each call, so it can serve as a DataTemplate factory. Row 2 is
        /// fixed at one unit high and gets no child here.
        /// </summary>
        private View LoadKeyPerformanceItemTemplate()
        {
            var rootgrid = new Grid
            {
                RowSpacing = 0.0,
                ColumnSpacing = 0.0,
                Padding = new Thickness(10.0, 0.0),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = new GridLength(1) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            rootgrid.Style = (Style)FindStaticResource("CollectionViewItemSelectionStyle");

            var headingLabel = new Label();
            Grid.SetRow(headingLabel, 0);
            Grid.SetColumn(headingLabel, 0);
            headingLabel.Style = (Style)FindStaticResource("KpiHeading");
            headingLabel.SetBinding(Label.TextProperty, "Title");
            rootgrid.Children.Add(headingLabel);

            var weightageLabel = new Label();
            Grid.SetRow(weightageLabel, 0);
            Grid.SetColumn(weightageLabel, 1);
            weightageLabel.Style = (Style)FindStaticResource("KpiWeightage");
            // With WeightageAchievedPercentage 15 and WeightagePercentage 20, the label reads
            // "15/20".
            var weightageBinding = new MultiBinding { StringFormat = "{0}/{1}" };
            weightageBinding.Bindings.Add(new Binding("WeightageAchievedPercentage"));
            weightageBinding.Bindings.Add(new Binding("WeightagePercentage"));
            weightageLabel.SetBinding(Label.TextProperty, weightageBinding);
            rootgrid.Children.Add(weightageLabel);

            var subItemsLayout = new StackLayout();
            Grid.SetRow(subItemsLayout, 1);
            Grid.SetColumn(subItemsLayout, 0);
            // Spans both columns so the sub-items use the full width below the heading and
            // weightage.
            Grid.SetColumnSpan(subItemsLayout, 2);
            subItemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "KeyPerformanceSubItem");
            subItemsLayout.Padding = new Thickness(10.0, 0.0);
            // The DataTemplate calls LoadKeyPerformanceSubItemTemplate to build one view for each
            // element of KeyPerformanceSubItem.
            BindableLayout.SetItemTemplate(subItemsLayout, new DataTemplate(LoadKeyPerformanceSubItemTemplate));
            rootgrid.Children.Add(subItemsLayout);

            return rootgrid;
        }

        private object FindStaticResource(string key)
        {
            // Page resources are checked first, so a page key hides an application key of the same
            // name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // A missing key stops the template build instead of leaving a control unstyled.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
