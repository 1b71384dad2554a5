/*
 * Supports multi-selection lists in Xamarin.Forms. SelectableItem wraps a data object with
 * bindable IsSelected and SelectedTime, and SelectableItem<T> gives typed access to the same Data.
 * The IsMultiSelect attached property makes a CollectionView toggle an item's IsSelected on each
 * tap instead of keeping a single selection. SelectableObservableCollection holds these wrappers,
 * looks them up by their data and lists the selected data in the order it was selected.
 * SelectableViewCell shows a wrapper's data next to a marker bound to IsSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DorreRio.Helpers
{
    public class SelectableItem : BindableObject
    {
        /// <summary>
        /// These are bindable, so views bound to them refresh when the selection toggles.
        /// </summary>
        public static readonly BindableProperty DataProperty = BindableProperty.Create(nameof(Data), typeof(object), typeof(SelectableItem), null);
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(SelectableItem), false);
        public static readonly BindableProperty SelectedTimeProperty = BindableProperty.Create(nameof(SelectedTime), typeof(DateTime?), typeof(SelectableItem), null);

        /// <summary>
        /// Set from the app's calculated time only when an item becomes selected. It is a plain
        /// property, so it raises no change notification and is not cleared on deselection.
        /// </summary>
        public DateTime CalculatdSelectedTime { get; set; }

        public SelectableItem(object data, bool isSelected = false)
        {
            this.Data = data;
            this.IsSelected = isSelected;
        }

        public object Data
        {
            get => this.GetValue(DataProperty);
            set => this.SetValue(DataProperty, value);
        }

        public bool IsSelected
        {
            get => (bool)(this.GetValue(IsSelectedProperty));
            set => this.SetValue(IsSelectedProperty, value);
        }

        public DateTime? SelectedTime
        {
            get => (DateTime?)(this.GetValue(SelectedTimeProperty));
            set => this.SetValue(SelectedTimeProperty, value);
        }
    }

    public class SelectableItem<T> : SelectableItem
    {
        public SelectableItem(T data) : base(data)
        {
        }

        public SelectableItem(T data, bool isSelected) : base(data, isSelected)
        {
        }

        /// <summary>
        /// Reads and writes the same bindable value as the base Data, cast to T.
        /// </summary>
        public new T Data
        {
            get => (T)base.Data;
            set => base.Data = value;
        }
    }

    public static class MultiSelectCollectionView
    {
        /// <summary>
        /// Attached property set on a CollectionView, for example in XAML; its change handler wires
        /// up the tap behaviour.
        /// </summary>
        public static readonly BindableProperty IsMultiSelectProperty =
            BindableProperty.CreateAttached("IsMultiSelect",
                typeof(bool),
                typeof(CollectionView),
                false,
                propertyChanged: OnIsMultiSelectChanged);

        public static bool GetIsMultiSelect(BindableObject view) => (bool)view.GetValue(IsMultiSelectProperty);
        public static void SetIsMultiSelect(BindableObject view, bool value) => view.SetValue(IsMultiSelectProperty, value);

        static void OnIsMultiSelectChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is CollectionView view)
            {
                // Detaching first keeps the handler attached at most once however often true is
                // set, and setting false only detaches.
                view.SelectionChanged -= OnItemSelected;

                // Compares against the boxed value, so only a bool true attaches the handler.
                if (true.Equals(newValue))
                {
                    view.SelectionChanged += OnItemSelected;
                }
            }
        }

        static void OnItemSelected(object sender, SelectionChangedEventArgs e)
        {
            // Also ignores the empty selection raised when SelectedItem is cleared at the end of
            // this handler.
            if (e.CurrentSelection == null || !e.CurrentSelection.Any())
            {
                return;
            }

            // Only the first selected entry is toggled; entries that are not a SelectableItem are
            // just cleared.
            var item = e.CurrentSelection[0] as SelectableItem;
            if (item != null)
            {
                item.IsSelected = !item.IsSelected;
                if (item.IsSelected)
                {
                    // Both the device time and the app's calculated time are stamped, and
                    // SelectedTime orders SelectedItems.
                    item.SelectedTime = DateTime.Now;
                    item.CalculatdSelectedTime = Bootstrap.AppContainer.Resolve<Services.AppTimeManagementService>().GetCalculatedDateTime();
                }
            }

            ((CollectionView)sender).SelectedItem = null;
        }
    }

    /// <summary>
    /// Collection of wrappers whose methods taking a T search by Data equality rather than by
    /// wrapper.
    /// </summary>
    public class SelectableObservableCollection<T> : ObservableCollectionFast<SelectableItem<T>>
    {
        public SelectableObservableCollection() { }

        /// <summary>
        /// Wraps each element as unselected.
        /// </summary>
        public SelectableObservableCollection(IEnumerable<T> collection) : base(collection.Select(c => new SelectableItem<T>(c))) { }

        public SelectableObservableCollection(IEnumerable<SelectableItem<T>> collection) : base(collection) { }

        /// <summary>
        /// Ordered by SelectedTime; items with no SelectedTime, such as those selected through a
        /// constructor or Add, sort before stamped ones.
        /// </summary>
        public IOrderedEnumerable<SelectableItem<T>> RawSelectedItems => this.Where(i => i.IsSelected).OrderBy(i => i.SelectedTime);
        public IEnumerable<T> SelectedItems => this.Where(i => i.IsSelected).OrderBy(i => i.SelectedTime).Select(i => i.Data);
        /// <summary>
        /// Keeps the collection's order.
        /// </summary>
        public IEnumerable<T> UnselectedItems => this.Items.Where(i => !i.IsSelected).Select(i => i.Data);

        public void Add(T item, bool selected = false)
        {
            base.Add(new SelectableItem<T>(item, selected));
        }

        public void Insert(int index, T item, bool selected = false)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            base.Insert(index, new SelectableItem<T>(item, selected));
        }

        public bool IsSelected(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            var index = IndexOf(item);
            return index != -1 && this.Items[index].IsSelected;
        }

        public bool Contains(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            return IndexOf(item) != -1;
        }

        /// <summary>
        /// Hides the base IndexOf that takes a wrapper, and scans linearly for the first position
        /// whose Data equals item by item's Equals.
        /// </summary>
        public new int IndexOf(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            for (int index = 0; index < this.Count; index++)
            {
                // item.Equals is the one called, so a null Data in the list counts as not equal
                // rather than throwing.
                if (item.Equals(this.Items[index].Data)) return index;
            }
            return -1;
        }

        public bool Remove(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            var index = IndexOf(item);
            if (index != -1)
            {
                // Only the first matching wrapper is removed.
                this.RemoveAt(index);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// XAML content placed inside the cell becomes its DataView.
    /// </summary>
    [ContentProperty("DataView")]
    public class SelectableViewCell : ViewCell
    {
        /// <summary>
        /// Two-column grid, with the data in the star column and the marker in the auto-width right
        /// column.
        /// </summary>
        private readonly Grid rootGrid;
        private View dataView;
        private View checkView;

        public SelectableViewCell()
        {
            this.rootGrid = new Grid
            {
                Padding = 12,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                }
            };
            // Must be set before the two property assignments below, whose setters do nothing
            // while View is not rootGrid.
            View = rootGrid;
            this.CheckView = new BoxView() { Color = Color.CornflowerBlue, WidthRequest = 12, HeightRequest = 12 };
            var label = new Label();
            // Binds to the binding context itself, which the DataView setter binds to the
            // wrapper's Data, so the label shows the data object's text.
            label.SetBinding(Label.TextProperty, ".");
            this.DataView = label;
        }

        public View CheckView
        {
            get => checkView;
            set
            {
                // Ignored when the value is unchanged or when View has been replaced by another
                // view.
                if (checkView == value || View != rootGrid)
                {
                    return;
                }

                this.OnPropertyChanging();
                if (checkView != null)
                {
                    // The old marker loses its binding and its grid slot before the new one is
                    // placed.
                    checkView.RemoveBinding(VisualElement.IsVisibleProperty);
                    rootGrid.Children.Remove(checkView);
                }

                checkView = value;
                if (checkView != null)
                {
                    // Resolved against the cell's binding context, expected to be a
                    // SelectableItem, so the marker is visible only while the item is selected.
                    checkView.SetBinding(VisualElement.IsVisibleProperty, nameof(SelectableItem.IsSelected));
                    Grid.SetColumn(checkView, 1);
                    Grid.SetColumnSpan(checkView, 1);
                    Grid.SetRow(checkView, 0);
                    Grid.SetRowSpan(checkView, 1);
                    checkView.HorizontalOptions = LayoutOptions.End;
                    checkView.VerticalOptions = LayoutOptions.Center;
                    rootGrid.Children.Add(checkView);
                }
                this.OnPropertyChanged();
            }
        }

        public View DataView
        {
            get => dataView;
            set
            {
                if (dataView == value || View != rootGrid)
                {
                    return;
                }

                this.OnPropertyChanging();
                if (dataView != null)
                {
                    // Removing the binding detaches the old view from the wrapper's Data.
                    dataView.RemoveBinding(BindingContextProperty);
                    rootGrid.Children.Remove(dataView);
                }

                dataView = value;
                if (dataView != null)
                {
                    // The data view's binding context becomes the wrapped data, so its own
                    // bindings target the data object rather than the wrapper.
                    dataView.SetBinding(BindingContextProperty, nameof(SelectableItem.Data));
                    Grid.SetColumn(dataView, 0);
                    Grid.SetColumnSpan(dataView, 1);
                    Grid.SetRow(dataView, 0);
                    Grid.SetRowSpan(dataView, 1);
                    dataView.HorizontalOptions = LayoutOptions.StartAndExpand;
                    dataView.VerticalOptions = LayoutOptions.FillAndExpand;
                    rootGrid.Children.Add(dataView);
                }
                this.OnPropertyChanged();
            }
        }
    }
}
