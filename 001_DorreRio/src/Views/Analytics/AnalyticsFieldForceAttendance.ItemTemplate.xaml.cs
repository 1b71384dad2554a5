/*
 * Builds, in code, the visual tree for one row of a field-force attendance list. The row is a Grid
 * holding an icon, the member's code and name, a Morning block and an Evening block of in-range
 * and out-of-range counts, and a separator line. LoadDataTemplate creates new controls on each
 * call and binds their text to paths on whatever object becomes the row's BindingContext, so rows
 * share nothing except the resources they look up. Styles and colours come through
 * FindStaticResource, which searches the elements in parentValues in order and then the
 * application's resources. parentValues must therefore be set before LoadDataTemplate runs, and a
 * key found nowhere makes the template throw instead of rendering.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace DorreRio.Views.Analytics {
    public partial class AnalyticsFieldForceAttendance : ContentPage {
        private sealed partial class AttendanceItemTemplate {
            /// <summary>
            /// Elements whose Resources are searched, first to last, before the application's
            /// resources; an earlier entry shadows a later one holding the same key. The array is
            /// read on every lookup, and if it is null the foreach in FindStaticResource throws
            /// NullReferenceException.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Returns the root Grid of one row. Every static lookup happens during construction,
            /// so a missing key or a value of the wrong type surfaces as an exception at the moment
            /// the row is built.
            /// </summary>
            internal object LoadDataTemplate() {
                var resource = new Grid();
                resource.RowSpacing = 0d;
                resource.ColumnSpacing = 0d;
                // Only the top edge is padded, 10 units above the icon and labels, with nothing at
                // the sides or the bottom.
                resource.Padding = new Thickness(0, 10, 0, 0);
                // Rows: 0 code, 1 name, 3 morning block, 4 evening block, 5 separator. Row 2 gets
                // no child, so as an Auto row with RowSpacing 0 it takes no height. Column 0 is
                // sized by the icon, and column 1 takes the rest of the width.
                resource.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, Auto, Auto, Auto, Auto, Auto"));
                resource.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, *"));
                // The result is cast to Style, so a resource under this key that is not a Style
                // throws InvalidCastException here.
                resource.Style = (Style)FindStaticResource("CollectionViewItemSelectionStyle");

                var iconLabel = new Label();
                iconLabel.SetValue(Grid.RowProperty, 0);
                iconLabel.SetValue(Grid.ColumnProperty, 0);
                // Spanning rows 0 and 1 with CenterAndExpand centres the icon vertically against
                // the code and name stacked beside it.
                iconLabel.SetValue(Grid.RowSpanProperty, 2);
                iconLabel.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
                // The fixed width of 45 plus the left margin of 14 makes the Auto column 0 about
                // 59 wide. Column 1 then starts at the same offset in every row, whatever the
                // labels hold.
                iconLabel.SetValue(VisualElement.WidthRequestProperty, 45d);
                // A single character that only has meaning in the font set on the next line.
                iconLabel.SetValue(Label.TextProperty, "\uf007");
                iconLabel.SetValue(Label.FontFamilyProperty, "FAS");
                iconLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("32"));
                iconLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                iconLabel.SetValue(View.MarginProperty, new Thickness(14, 0, 0, 0));
                // A static lookup: the colour is read once at build time. The name label takes the
                // same AccentColor key through SetDynamicResource instead, so only the name
                // follows later changes to that resource.
                iconLabel.TextColor = (Color)FindStaticResource("AccentColor");
                resource.Children.Add(iconLabel);

                var codeLabel = new Label();
                codeLabel.SetValue(Grid.RowProperty, 0);
                codeLabel.SetValue(Grid.ColumnProperty, 1);
                // The path resolves against the row's BindingContext, and stringFormat prefixes a
                // hash, so a code of 1042 shows as #1042.
                codeLabel.SetBinding(Label.TextProperty, new Binding("FieldForceCode", stringFormat: "#{0}"));
                codeLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("12"));
                // SetDynamicResource does not throw on a missing key, and it updates the colour if
                // the resource is replaced later, unlike the FindStaticResource calls.
                codeLabel.SetDynamicResource(Label.TextColorProperty, "LightGray");
                resource.Children.Add(codeLabel);

                var nameLabel = new Label();
                nameLabel.SetValue(Grid.RowProperty, 1);
                nameLabel.SetValue(Grid.ColumnProperty, 1);
                nameLabel.SetBinding(Label.TextProperty, new Binding("FieldForceName"));
                nameLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("18"));
                nameLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
                resource.Children.Add(nameLabel);

                // Spanning both outer columns lets the block use the full row width instead of
                // starting after the icon column.
                var morningGrid = new Grid();
                morningGrid.SetValue(Grid.RowProperty, 3);
                morningGrid.SetValue(Grid.ColumnSpanProperty, 2);
                morningGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, Auto, Auto"));
                // Four equal star columns sit around an Auto column that holds only the 2-wide
                // divider. With ColumnSpacing 0 and a row 362 wide, the divider takes 2 and each
                // star column gets (362 - 2) / 4 = 90.
                morningGrid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,*,Auto,*,*"));
                morningGrid.SetValue(Grid.ColumnSpacingProperty, 0d);
                // Thickness(0, 10) means 0 left and right and 10 top and bottom.
                morningGrid.SetValue(View.MarginProperty, new Thickness(0, 10));

                var morningTitleLabel = new Label();
                morningTitleLabel.SetValue(Grid.ColumnProperty, 0);
                morningTitleLabel.SetValue(Grid.RowProperty, 0);
                // Spanning all five columns centres the title over the whole block, divider
                // included.
                morningTitleLabel.SetValue(Grid.ColumnSpanProperty, 5);
                morningTitleLabel.SetValue(Label.TextProperty, "Morning");
                morningTitleLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("22"));
                morningTitleLabel.TextColor = (Color)FindStaticResource("AccentColor2");
                morningTitleLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                morningGrid.Children.Add(morningTitleLabel);

                var morningInRangeLabel = new Label();
                morningInRangeLabel.SetValue(Grid.ColumnProperty, 0);
                morningInRangeLabel.SetValue(Grid.RowProperty, 1);
                // The total spans the two left star columns, so it sits centred above its Planned
                // part (column 0) and UnPlanned part (column 1). A Morning.InRange.Total of 7
                // shows as In Range: 7.
                morningInRangeLabel.SetValue(Grid.ColumnSpanProperty, 2);
                morningInRangeLabel.SetBinding(Label.TextProperty, new Binding("Morning.InRange.Total", stringFormat: "In Range: {0}"));
                morningInRangeLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("18"));
                // Totals use Color.Black directly rather than a resource, so they keep that colour
                // whatever the resources hold.
                morningInRangeLabel.SetValue(Label.TextColorProperty, Color.Black);
                morningInRangeLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                morningGrid.Children.Add(morningInRangeLabel);

                var morningInRangePlannedLabel = new Label();
                morningInRangePlannedLabel.SetValue(Grid.ColumnProperty, 0);
                morningInRangePlannedLabel.SetValue(Grid.RowProperty, 2);
                morningInRangePlannedLabel.SetBinding(Label.TextProperty, new Binding("Morning.InRange.Planned", stringFormat: "Planned: {0}"));
                morningInRangePlannedLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("14"));
                morningInRangePlannedLabel.TextColor = (Color)FindStaticResource("AccentColor2");
                morningInRangePlannedLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                morningGrid.Children.Add(morningInRangePlannedLabel);

                var morningInRangeUnPlannedLabel = new Label();
                morningInRangeUnPlannedLabel.SetValue(Grid.ColumnProperty, 1);
                morningInRangeUnPlannedLabel.SetValue(Grid.RowProperty, 2);
                morningInRangeUnPlannedLabel.SetBinding(Label.TextProperty, new Binding("Morning.InRange.UnPlanned", stringFormat: "UnPlanned: {0}"));
                morningInRangeUnPlannedLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("14"));
                // Unplanned counts use PrimaryColor and planned counts AccentColor2, the same
                // pairing in all four range groups of both blocks.
                morningInRangeUnPlannedLabel.TextColor = (Color)FindStaticResource("PrimaryColor");
                morningInRangeUnPlannedLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                morningGrid.Children.Add(morningInRangeUnPlannedLabel);

                var morningDivider = new BoxView();
                morningDivider.SetValue(Grid.ColumnProperty, 2);
                morningDivider.SetValue(Grid.RowProperty, 1);
                // The divider spans the total row and the breakdown row, and FillAndExpand
                // stretches it over their combined height. This splits the in-range figures on the
                // left from the out-of-range figures on the right.
                morningDivider.SetValue(Grid.RowSpanProperty, 2);
                morningDivider.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                morningDivider.SetValue(VisualElement.WidthRequestProperty, 2d);
                morningDivider.BackgroundColor = (Color)FindStaticResource("LightGray");
                morningGrid.Children.Add(morningDivider);

                var morningOutRangeLabel = new Label();
                morningOutRangeLabel.SetValue(Grid.ColumnProperty, 3);
                morningOutRangeLabel.SetValue(Grid.RowProperty, 1);
                // Mirror of the in-range total: columns 3 and 4 on the right of the divider, with
                // planned in column 3 and unplanned in column 4 beneath.
                morningOutRangeLabel.SetValue(Grid.ColumnSpanProperty, 2);
                morningOutRangeLabel.SetBinding(Label.TextProperty, new Binding("Morning.OutRange.Total", stringFormat: "Out Range: {0}"));
                morningOutRangeLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("18"));
                morningOutRangeLabel.SetValue(Label.TextColorProperty, Color.Black);
                morningOutRangeLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                morningGrid.Children.Add(morningOutRangeLabel);

                var morningOutRangePlannedLabel = new Label();
                morningOutRangePlannedLabel.SetValue(Grid.ColumnProperty, 3);
                morningOutRangePlannedLabel.SetValue(Grid.RowProperty, 2);
                morningOutRangePlannedLabel.SetBinding(Label.TextProperty, new Binding("Morning.OutRange.Planned", stringFormat: "Planned: {0}"));
                morningOutRangePlannedLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("14"));
                morningOutRangePlannedLabel.TextColor = (Color)FindStaticResource("AccentColor2");
                morningOutRangePlannedLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                morningGrid.Children.Add(morningOutRangePlannedLabel);

                var morningOutRangeUnPlannedLabel = new Label();
                morningOutRangeUnPlannedLabel.SetValue(Grid.ColumnProperty, 4);
                morningOutRangeUnPlannedLabel.SetValue(Grid.RowProperty, 2);
                morningOutRangeUnPlannedLabel.SetBinding(Label.TextProperty, new Binding("Morning.OutRange.UnPlanned", stringFormat: "UnPlanned: {0}"));
                morningOutRangeUnPlannedLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("14"));
                morningOutRangeUnPlannedLabel.TextColor = (Color)FindStaticResource("PrimaryColor");
                morningOutRangeUnPlannedLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                morningGrid.Children.Add(morningOutRangeUnPlannedLabel);
                // Placement inside the outer Grid comes from the attached Row and ColumnSpan
                // values set above, not from the order in which children are added.
                resource.Children.Add(morningGrid);

                // The evening block repeats the morning layout cell for cell, with binding paths
                // under Evening instead of Morning. A layout change to one block must be made in
                // the other for the two to stay aligned.
                var eveningGrid = new Grid();
                eveningGrid.SetValue(Grid.RowProperty, 4);
                eveningGrid.SetValue(Grid.ColumnSpanProperty, 2);
                eveningGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, Auto, Auto"));
                eveningGrid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,*,Auto,*,*"));
                eveningGrid.SetValue(Grid.ColumnSpacingProperty, 0d);
                // Top 20 and bottom 10 here, plus the morning block's bottom margin of 10, leave
                // 30 units between the two blocks.
                eveningGrid.SetValue(View.MarginProperty, new Thickness(0, 20, 0, 10));

                var eveningTitleLabel = new Label();
                eveningTitleLabel.SetValue(Grid.ColumnProperty, 0);
                eveningTitleLabel.SetValue(Grid.RowProperty, 0);
                eveningTitleLabel.SetValue(Grid.ColumnSpanProperty, 5);
                eveningTitleLabel.SetValue(Label.TextProperty, "Evening");
                eveningTitleLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("22"));
                eveningTitleLabel.TextColor = (Color)FindStaticResource("AccentColor2");
                eveningTitleLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                eveningGrid.Children.Add(eveningTitleLabel);

                var eveningInRangeLabel = new Label();
                eveningInRangeLabel.SetValue(Grid.ColumnProperty, 0);
                eveningInRangeLabel.SetValue(Grid.RowProperty, 1);
                eveningInRangeLabel.SetValue(Grid.ColumnSpanProperty, 2);
                eveningInRangeLabel.SetBinding(Label.TextProperty, new Binding("Evening.InRange.Total", stringFormat: "In Range: {0}"));
                eveningInRangeLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("18"));
                eveningInRangeLabel.SetValue(Label.TextColorProperty, Color.Black);
                eveningInRangeLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                eveningGrid.Children.Add(eveningInRangeLabel);

                var eveningInRangePlannedLabel = new Label();
                eveningInRangePlannedLabel.SetValue(Grid.ColumnProperty, 0);
                eveningInRangePlannedLabel.SetValue(Grid.RowProperty, 2);
                eveningInRangePlannedLabel.SetBinding(Label.TextProperty, new Binding("Evening.InRange.Planned", stringFormat: "Planned: {0}"));
                eveningInRangePlannedLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("14"));
                eveningInRangePlannedLabel.TextColor = (Color)FindStaticResource("AccentColor2");
                eveningInRangePlannedLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                eveningGrid.Children.Add(eveningInRangePlannedLabel);

                var eveningInRangeUnPlannedLabel = new Label();
                eveningInRangeUnPlannedLabel.SetValue(Grid.ColumnProperty, 1);
                eveningInRangeUnPlannedLabel.SetValue(Grid.RowProperty, 2);
                eveningInRangeUnPlannedLabel.SetBinding(Label.TextProperty, new Binding("Evening.InRange.UnPlanned", stringFormat: "UnPlanned: {0}"));
                eveningInRangeUnPlannedLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("14"));
                eveningInRangeUnPlannedLabel.TextColor = (Color)FindStaticResource("PrimaryColor");
                eveningInRangeUnPlannedLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                eveningGrid.Children.Add(eveningInRangeUnPlannedLabel);

                var eveningDivider = new BoxView();
                eveningDivider.SetValue(Grid.ColumnProperty, 2);
                eveningDivider.SetValue(Grid.RowProperty, 1);
                eveningDivider.SetValue(Grid.RowSpanProperty, 2);
                eveningDivider.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
                eveningDivider.SetValue(VisualElement.WidthRequestProperty, 2d);
                eveningDivider.BackgroundColor = (Color)FindStaticResource("LightGray");
                eveningGrid.Children.Add(eveningDivider);

                var eveningOutRangeLabel = new Label();
                eveningOutRangeLabel.SetValue(Grid.ColumnProperty, 3);
                eveningOutRangeLabel.SetValue(Grid.RowProperty, 1);
                eveningOutRangeLabel.SetValue(Grid.ColumnSpanProperty, 2);
                // A null intermediate such as Evening or OutRange gives this binding no value from
                // the source.
                eveningOutRangeLabel.SetBinding(Label.TextProperty, new Binding("Evening.OutRange.Total", stringFormat: "Out Range: {0}"));
                eveningOutRangeLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("18"));
                eveningOutRangeLabel.SetValue(Label.TextColorProperty, Color.Black);
                eveningOutRangeLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                eveningGrid.Children.Add(eveningOutRangeLabel);

                var eveningOutRangePlannedLabel = new Label();
                eveningOutRangePlannedLabel.SetValue(Grid.ColumnProperty, 3);
                eveningOutRangePlannedLabel.SetValue(Grid.RowProperty, 2);
                eveningOutRangePlannedLabel.SetBinding(Label.TextProperty, new Binding("Evening.OutRange.Planned", stringFormat: "Planned: {0}"));
                eveningOutRangePlannedLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("14"));
                eveningOutRangePlannedLabel.TextColor = (Color)FindStaticResource("AccentColor2");
                eveningOutRangePlannedLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                eveningGrid.Children.Add(eveningOutRangePlannedLabel);

                var eveningOutRangeUnPlannedLabel = new Label();
                eveningOutRangeUnPlannedLabel.SetValue(Grid.ColumnProperty, 4);
                eveningOutRangeUnPlannedLabel.SetValue(Grid.RowProperty, 2);
                // The last cell of the evening block; it lines up under the morning block's
                // out-of-range unplanned label because both grids use the same column definitions.
                eveningOutRangeUnPlannedLabel.SetBinding(Label.TextProperty, new Binding("Evening.OutRange.UnPlanned", stringFormat: "UnPlanned: {0}"));
                eveningOutRangeUnPlannedLabel.SetValue(Label.FontSizeProperty, new FontSizeConverter().ConvertFromInvariantString("14"));
                eveningOutRangeUnPlannedLabel.TextColor = (Color)FindStaticResource("PrimaryColor");
                eveningOutRangeUnPlannedLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                eveningGrid.Children.Add(eveningOutRangeUnPlannedLabel);
                resource.Children.Add(eveningGrid);

                var separator = new BoxView();
                // Row 5 is the last row, so the separator closes each item, and spanning both
                // columns runs it under the icon as well.
                separator.SetValue(Grid.RowProperty, 5);
                separator.SetValue(Grid.ColumnSpanProperty, 2);
                // The key is spelled CollectionViewSeperator and must match the resource key
                // exactly, or FindStaticResource throws.
                separator.Style = (Style)FindStaticResource("CollectionViewSeperator");
                resource.Children.Add(separator);
                // Returned as object to match the method's declared type; no BindingContext is
                // assigned here.
                return resource;
            }

            /// <summary>
            /// Performs a static resource lookup in code. The first element in parentValues whose
            /// Resources hold the key wins, then Application.Current.Resources is tried, and
            /// otherwise the call throws. It returns the stored object uncast, and callers cast it
            /// to Style or Color.
            /// </summary>
            object FindStaticResource(string key) {
                foreach (var parent in parentValues) {
                    // Entries that are not a VisualElement, null ones included, fail the pattern
                    // test and are passed over without error.
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                // Application-level resources are the last fallback, and when there is no current
                // Application the lookup goes straight to the exception.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                // The message names the missing key. No call in LoadDataTemplate catches it, so
                // one absent key stops the whole row from being built.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
