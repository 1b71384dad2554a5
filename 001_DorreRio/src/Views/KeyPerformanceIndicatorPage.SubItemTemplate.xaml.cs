/*
 * Builds in code the Xamarin.Forms view for one sub-item of a key performance indicator: a
 * four-column grid with a title, the weightage, a description, self and manager assessment values,
 * an achieved percentage, a remarks entry and a separator. The page creates a SubItemTemplate,
 * fills parentValues and calls LoadDataTemplate. That array serves two purposes: it supplies the
 * root page for bindings to page-level commands and the assessment level, and it is searched for
 * resources before the application dictionary. Bindings without a source read properties of
 * whatever item becomes the grid's BindingContext. Triggers switch styles and the read-only state
 * when that item's value type is Manual.
 */
using DorreRio.Enums;
using System.Linq;
using Xamarin.Forms;

namespace DorreRio.Views
{
    public partial class KeyPerformanceIndicatorPage : ContentPage
    {
        // The sub-item template of LoadKeyPerformanceItemTemplate; the page is the only parent.
        private object LoadKeyPerformanceSubItemTemplate() => new KeyPerformanceItemTemplate.SubItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate();

        private sealed partial class KeyPerformanceItemTemplate
        {
            internal sealed partial class SubItemTemplate
            {
                /// <summary>
                /// Must be set before LoadDataTemplate or GetResource runs, since both enumerate it
                /// with OfType and would throw on null. Order matters: GetResource takes the first
                /// VisualElement that holds a key.
                /// </summary>
                internal object[] parentValues;

                /// <summary>
                /// Returns the root Grid. Bindings built here are tied to the views rather than to
                /// any data, so each created grid shows whichever item it is later bound to.
                /// </summary>
                internal object LoadDataTemplate()
                {
                    // Used as the explicit binding source for page-level values. Those paths start
                    // with "BindingContext." so they reach the page's view model instead of the
                    // current item.
                    var rootPage = parentValues.OfType<KeyPerformanceIndicatorPage>().FirstOrDefault();

                    var grid = new Grid();
                    // Rows 0 to 4 size to their content; the sixth row is a fixed 1-unit line for
                    // the separator.
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                    // Star widths are 1, 1, 0.5 and 0.5, three stars in total. For example, 300
                    // units of width split into 100, 100, 50 and 50.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

                    var titleLabel = new Label();
                    Grid.SetRow(titleLabel, 0);
                    Grid.SetColumn(titleLabel, 0);
                    // Spans the first three columns and leaves column 3 free for the weightage in
                    // the same row.
                    Grid.SetColumnSpan(titleLabel, 3);
                    titleLabel.SetBinding(Label.TextProperty, "Title");
                    // The cast throws if the resource found is not a Style; the same applies to
                    // every other cast lookup below.
                    titleLabel.Style = (Style)GetResource("KpiSubHeading");
                    grid.Children.Add(titleLabel);

                    var weightageLayout = new StackLayout();
                    Grid.SetRow(weightageLayout, 0);
                    Grid.SetColumn(weightageLayout, 3);
                    // EndAndExpand pushes the weightage to the right edge of the narrow last
                    // column.
                    weightageLayout.HorizontalOptions = LayoutOptions.EndAndExpand;
                    var weightageLabel = new Label();
                    weightageLabel.SetBinding(Label.TextProperty, "WeightagePercentage");
                    weightageLabel.Style = (Style)GetResource("KpiSubHeadingWeightage");
                    weightageLayout.Children.Add(weightageLabel);
                    grid.Children.Add(weightageLayout);

                    var descriptionLabel = new Label();
                    Grid.SetRow(descriptionLabel, 1);
                    Grid.SetColumn(descriptionLabel, 0);
                    // Spans all four columns so the description can use the full width.
                    Grid.SetColumnSpan(descriptionLabel, 4);
                    descriptionLabel.FontSize = 12;
                    descriptionLabel.TextColor = (Color)GetResource("DarkGray");
                    descriptionLabel.SetBinding(Label.TextProperty, "Description");
                    grid.Children.Add(descriptionLabel);

                    var selfHeadingLabel = new Label();
                    Grid.SetRow(selfHeadingLabel, 2);
                    Grid.SetColumn(selfHeadingLabel, 0);
                    selfHeadingLabel.Text = "Self Assessment";
                    selfHeadingLabel.Style = (Style)GetResource("AssessmentHeading");
                    // A MultiTrigger fires only while every condition holds. Here that means the
                    // item is Manual and the page's assessment level is Self; then the heading
                    // takes the editable style. When either condition stops holding, the setter is
                    // undone and AssessmentHeading applies again.
                    var selfEditableTrigger = new MultiTrigger(typeof(Label));
                    selfEditableTrigger.Conditions.Add(new BindingCondition
                    {
                        Binding = new Binding("KeyPerformanceValueType"),
                        Value = KeyPerformanceValueType.Manual
                    });
                    // This condition reads the page's view model, not the item, so one page-level
                    // value changes the headings of every sub-item.
                    selfEditableTrigger.Conditions.Add(new BindingCondition
                    {
                        Binding = new Binding("BindingContext.AssessmentLevelType", source: rootPage),
                        Value = AssessmentLevelType.Self
                    });
                    selfEditableTrigger.Setters.Add(new Setter
                    {
                        Property = VisualElement.StyleProperty,
                        Value = GetResource("AssessmentHeadingEditable")
                    });
                    selfHeadingLabel.Triggers.Add(selfEditableTrigger);
                    grid.Children.Add(selfHeadingLabel);

                    var selfValueLayout = new StackLayout();
                    Grid.SetRow(selfValueLayout, 3);
                    Grid.SetColumn(selfValueLayout, 0);
                    var selfTap = new TapGestureRecognizer();
                    // The recognizer sits on the StackLayout, so a tap anywhere in that cell runs
                    // the command taken from the page's view model.
                    selfTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelfAssessmentChangeCommand", source: rootPage));
                    // "." binds the parameter to the item itself, so the command receives the
                    // sub-item that was tapped.
                    selfTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                    selfValueLayout.GestureRecognizers.Add(selfTap);
                    var selfValueLabel = new Label();
                    selfValueLabel.Style = (Style)GetResource("AssessmentValue");
                    selfValueLabel.SetBinding(Label.TextProperty, "SelfAssessmentPercentage");
                    selfValueLayout.Children.Add(selfValueLabel);
                    grid.Children.Add(selfValueLayout);

                    var managerHeadingLabel = new Label();
                    Grid.SetRow(managerHeadingLabel, 2);
                    Grid.SetColumn(managerHeadingLabel, 1);
                    managerHeadingLabel.Text = "Manager Assessment";
                    managerHeadingLabel.Style = (Style)GetResource("AssessmentHeading");
                    var managerEditableTrigger = new MultiTrigger(typeof(Label));
                    managerEditableTrigger.Conditions.Add(new BindingCondition
                    {
                        Binding = new Binding("KeyPerformanceValueType"),
                        Value = KeyPerformanceValueType.Manual
                    });
                    // Same as the self heading, except the level must be Manager for the editable
                    // style to apply.
                    managerEditableTrigger.Conditions.Add(new BindingCondition
                    {
                        Binding = new Binding("BindingContext.AssessmentLevelType", source: rootPage),
                        Value = AssessmentLevelType.Manager
                    });
                    managerEditableTrigger.Setters.Add(new Setter
                    {
                        Property = VisualElement.StyleProperty,
                        Value = GetResource("AssessmentHeadingEditable")
                    });
                    managerHeadingLabel.Triggers.Add(managerEditableTrigger);
                    grid.Children.Add(managerHeadingLabel);

                    var managerValueLayout = new StackLayout();
                    Grid.SetRow(managerValueLayout, 3);
                    Grid.SetColumn(managerValueLayout, 1);
                    var managerTap = new TapGestureRecognizer();
                    // Mirrors the self tap but runs the manager command, again passing the item as
                    // the parameter.
                    managerTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ManagerAssessmentChangeCommand", source: rootPage));
                    managerTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                    managerValueLayout.GestureRecognizers.Add(managerTap);
                    var managerValueLabel = new Label();
                    managerValueLabel.Style = (Style)GetResource("AssessmentValue");
                    managerValueLabel.SetBinding(Label.TextProperty, "ManagerAssessmentPercentage");
                    managerValueLayout.Children.Add(managerValueLabel);
                    grid.Children.Add(managerValueLayout);

                    var achievedHeadingLabel = new Label();
                    Grid.SetRow(achievedHeadingLabel, 2);
                    Grid.SetColumn(achievedHeadingLabel, 2);
                    // Spans both half-width columns, so "Ach %" covers the last third of the row
                    // (for example 50 + 50 of 300).
                    Grid.SetColumnSpan(achievedHeadingLabel, 2);
                    achievedHeadingLabel.Text = "Ach %";
                    achievedHeadingLabel.Style = (Style)GetResource("AssessmentHeading");
                    grid.Children.Add(achievedHeadingLabel);

                    var achievedValueLayout = new StackLayout();
                    Grid.SetRow(achievedValueLayout, 3);
                    Grid.SetColumn(achievedValueLayout, 2);
                    Grid.SetColumnSpan(achievedValueLayout, 2);
                    var achievedValueLabel = new Label();
                    // Centering keeps the value under its heading across the two spanned columns.
                    achievedValueLabel.HorizontalTextAlignment = TextAlignment.Center;
                    achievedValueLabel.Style = (Style)GetResource("AssessmentValue");
                    achievedValueLabel.SetBinding(Label.TextProperty, "WeightageAchievedPercentage");
                    achievedValueLayout.Children.Add(achievedValueLabel);
                    grid.Children.Add(achievedValueLayout);

                    var remarksEntry = new Entry();
                    Grid.SetRow(remarksEntry, 4);
                    // No column is set, so the entry starts in column 0 and spans all four.
                    Grid.SetColumnSpan(remarksEntry, 4);
                    remarksEntry.Style = (Style)GetResource("DisabledEntry");
                    remarksEntry.Placeholder = "Remarks";
                    // Remarks are read-only with the DisabledEntry style by default; only the
                    // trigger below changes that.
                    remarksEntry.IsReadOnly = true;
                    remarksEntry.SetBinding(Entry.TextProperty, "Remarks");
                    // A single-condition DataTrigger: unlike the heading triggers it ignores the
                    // assessment level, so any Manual item has editable remarks at every level.
                    var manualRemarksTrigger = new DataTrigger(typeof(Entry))
                    {
                        Binding = new Binding("KeyPerformanceValueType"),
                        Value = KeyPerformanceValueType.Manual
                    };
                    // Both setters apply and revert together with the trigger, so the editable
                    // state and the PrimaryEntry style always match.
                    manualRemarksTrigger.Setters.Add(new Setter
                    {
                        Property = InputView.IsReadOnlyProperty,
                        Value = false
                    });
                    manualRemarksTrigger.Setters.Add(new Setter
                    {
                        Property = VisualElement.StyleProperty,
                        Value = GetResource("PrimaryEntry")
                    });
                    remarksEntry.Triggers.Add(manualRemarksTrigger);
                    grid.Children.Add(remarksEntry);

                    var separator = new BoxView();
                    // Placed in the 1-unit row, so the separator draws as a thin line under the
                    // item.
                    Grid.SetRow(separator, 5);
                    Grid.SetColumnSpan(separator, 4);
                    separator.Style = (Style)GetResource("CollectionViewSeperator");
                    // A value set directly overrides the same property from the style, so any
                    // margin in CollectionViewSeperator is ignored here.
                    separator.Margin = new Thickness(0);
                    grid.Children.Add(separator);

                    return grid;
                }

                /// <summary>
                /// Looks in the Resources of each VisualElement in parentValues, in array order,
                /// and returns the first match. Otherwise it falls back to
                /// Application.Current.Resources. That uses the indexer, so a key found in no
                /// dictionary fails there instead of returning null.
                /// </summary>
                private object GetResource(string key)
                {
                    foreach (var parent in parentValues.OfType<VisualElement>())
                    {
                        // The null check skips elements that have no resource dictionary of their
                        // own.
                        if (parent.Resources != null && parent.Resources.TryGetValue(key, out var value))
                            return value;
                    }

                    return Application.Current.Resources[key];
                }
            }
        }
    }
}
