/*
 * Builds the page in code: label styles in page resources, a Save toolbar command, and a bound
 * collection view of key performances.
 */
using DorreRio.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
namespace DorreRio.Views
{
    public partial class KeyPerformanceIndicatorPage : ContentPage
    {
        // Named element that generated code would declare.
        private KeyPerformanceIndicatorPage RootPage;

        private void InitializeComponent()
        {
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("RootPage", this);
            if (StyleId == null)
            {
                StyleId = "RootPage";
            }
            RootPage = this;

            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("ItemTappedConverter", new CollectionItemTappedEventArgsConverter());

            var kpiHeading = new Style(typeof(Label));
            kpiHeading.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = GetStaticResource("PrimaryColor") });
            kpiHeading.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 20d });
            kpiHeading.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(10, 10, 0, 0) });
            resources.Add("KpiHeading", kpiHeading);

            var kpiWeightage = new Style(typeof(Label));
            kpiWeightage.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = GetStaticResource("AccentColor2") });
            kpiWeightage.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 20d });
            kpiWeightage.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(10, 10, 0, 0) });
            resources.Add("KpiWeightage", kpiWeightage);

            var kpiSubHeading = new Style(typeof(Label));
            kpiSubHeading.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });
            kpiSubHeading.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 18d });
            kpiSubHeading.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 10, 0, 0) });
            resources.Add("KpiSubHeading", kpiSubHeading);

            var kpiSubHeadingWeightage = new Style(typeof(Label));
            kpiSubHeadingWeightage.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.MediumPurple });
            kpiSubHeadingWeightage.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 20d });
            kpiSubHeadingWeightage.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 10, 0, 0) });
            resources.Add("KpiSubHeadingWeightage", kpiSubHeadingWeightage);

            var assessmentHeading = new Style(typeof(Label));
            assessmentHeading.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#666688") });
            assessmentHeading.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.White });
            assessmentHeading.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 16d });
            assessmentHeading.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            assessmentHeading.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            assessmentHeading.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 10, 0, 0) });
            resources.Add("AssessmentHeading", assessmentHeading);

            var assessmentHeadingEditable = new Style(typeof(Label));
            assessmentHeadingEditable.BasedOn = (Style)GetStaticResource("AssessmentHeading");
            assessmentHeadingEditable.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = GetStaticResource("AccentColor") });
            assessmentHeadingEditable.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.White });
            resources.Add("AssessmentHeadingEditable", assessmentHeadingEditable);

            var assessmentValue = new Style(typeof(Label));
            assessmentValue.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0, 10) });
            assessmentValue.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 18d });
            assessmentValue.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            assessmentValue.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });
            resources.Add("AssessmentValue", assessmentValue);

            Title = "Key Performace Indicator";
            Visual = VisualMarker.Material;
            Resources = resources;

            var saveItem = new ToolbarItem { Text = "Save" };
            saveItem.SetBinding(MenuItem.CommandProperty, new Binding("SaveCommand"));
            ToolbarItems.Add(saveItem);

            var collectionView = new CollectionView();
            collectionView.SetBinding(ItemsView.ItemsSourceProperty, new Binding("KeyPerformance.KeyPerformances"));
            collectionView.SelectionMode = SelectionMode.None;

            var emptyOuterLayout = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            var emptyInnerLayout = new StackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
            var emptyLabel = new Label { Style = (Style)GetStaticResource("CollectionViewEmptyLabel") };
            emptyInnerLayout.Children.Add(emptyLabel);
            emptyOuterLayout.Children.Add(emptyInnerLayout);
            collectionView.EmptyView = emptyOuterLayout;

            collectionView.ItemTemplate = new DataTemplate(LoadKeyPerformanceItemTemplate);

            Content = collectionView;
        }

        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // Page resources win; otherwise application resources are used, and their indexer
            // throws for a missing key.
            return Application.Current.Resources[key];
        }
    }
}
