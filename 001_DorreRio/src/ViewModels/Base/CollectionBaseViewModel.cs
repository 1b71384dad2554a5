/*
 * Keeps a bindable list of items for a collection view alongside the full list it was loaded from,
 * so a search can replace the visible items and later restore them. InitializeCollection records
 * both lists. The search command cancels any earlier pending search and queues a new step after
 * the previous one on the thread pool. That step either restores the full list or raises OnSearch
 * on the main thread, where a derived view model does the filtering. Selected items are held as
 * objects for binding and cast back to TItem when read.
 */
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Base
{
    public class CollectionBaseViewModel<TItem> : BaseViewModel
    {
        #region Backing Fields

        private bool isGroupedCollection;
        private SelectionMode selectionMode;
        /// <summary>
        /// Object-typed so a view can bind its selected items directly; SelectedItems casts each
        /// entry to TItem, so an entry of any other type makes that read throw
        /// InvalidCastException.
        /// </summary>
        private ObservableCollectionFast<object> selectedItemsObject = new ObservableCollectionFast<object>();
        private ICommand selectionChangedCommand;

        /// <summary>
        /// Tail of the chain of search steps; each new search is queued after it, so steps run one
        /// after another in the order the searches were issued.
        /// </summary>
        private Task searchTask;
        /// <summary>
        /// Belongs to the most recent search only; every new search cancels it and replaces it, so
        /// older queued steps can see they are stale.
        /// </summary>
        private CancellationTokenSource searchCancellationTokenSource;

        #endregion Backing Fields

        #region Constructors

        public CollectionBaseViewModel(INavigationService navigationService)
            : base(navigationService)
        {
            SearchCommand = new Command<string>(SearchAction);
        }

        #endregion Constructors

        #region Binding properties

        public bool IsGroupedCollection
        {
            get => isGroupedCollection;
            set => SetProperty(ref isGroupedCollection, value);
        }

        public SelectionMode SelectionMode
        {
            get => selectionMode;
            set => SetProperty(ref selectionMode, value);
        }

        public ObservableCollectionFast<object> SelectedItemsObject
        {
            get => selectedItemsObject;
            set => SetProperty(ref selectedItemsObject, value);
        }

        #endregion Binding properties

        #region Helper Properties

        /// <summary>
        /// Raised on the main thread with the non-empty search text; subscribers are expected to
        /// put the matching items into CollectionItemSource.
        /// </summary>
        public event EventHandler<string> OnSearch;

        public ObservableCollectionFast<TItem> CollectionItemSource { get; } = new ObservableCollectionFast<TItem>();

        /// <summary>
        /// The list the parameterless ResetCollection restores; only InitializeCollection or an
        /// outside caller sets it.
        /// </summary>
        public IEnumerable<TItem> UnFilteredCollection { get; set; }

        #endregion Helper Properties

        #region Commands

        /// <summary>
        /// Builds a new list on every read, so callers get a snapshot that later selection changes
        /// do not alter.
        /// </summary>
        public IEnumerable<TItem> SelectedItems => SelectedItemsObject.Cast<TItem>().ToList();

        public ICommand SelectionChangedCommand => selectionChangedCommand ?? (selectionChangedCommand = new Command<TItem>(SelectionChangedAction));

        #endregion Commands

        #region Helper Methods

        #region Collection Management

        public void InitializeCollection(IEnumerable<TItem> items)
        {
            // A null or empty input returns early, so the visible items and UnFilteredCollection
            // both keep what they held before.
            if (items == null || !items.Any())
            {
                return;
            }

            CollectionItemSource.Reset(items);
            UnFilteredCollection = items;
        }

        /// <summary>
        /// Replaces only the visible items and leaves UnFilteredCollection alone, so a later
        /// parameterless reset still brings back the full list.
        /// </summary>
        public void ResetCollection(IEnumerable<TItem> items)
        {
            CollectionItemSource.Reset(items);
        }

        public void ResetCollection()
        {
            // With no full list recorded, the visible items are cleared rather than restored.
            if (UnFilteredCollection == null)
            {
                CollectionItemSource.Clear();
                return;
            }
            CollectionItemSource.Reset(UnFilteredCollection);
        }

        #endregion Collection Management

        /// <summary>
        /// Base hook for derived view models; it ignores a null item and otherwise does nothing.
        /// </summary>
        public virtual void SelectionChangedAction(TItem item)
        {
            if (item == null)
            {
                return;
            }
        }

        #region private helper methods

        private void SearchAction(string searchText)
        {
            if (searchCancellationTokenSource != null)
            {
                searchCancellationTokenSource.Cancel();
            }

            searchCancellationTokenSource = new CancellationTokenSource();
            var token = searchCancellationTokenSource.Token;

            // ContinueWith receives no token, so cancellation is checked inside the step. If "a"
            // and then "ab" are searched before the first step starts, the first step sees its
            // token cancelled and returns, and only "ab" reaches OnSearch.
            searchTask = (searchTask ?? Task.CompletedTask).ContinueWith(_ =>
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                if (string.IsNullOrEmpty(searchText))
                {
                    // An empty search text restores the unfiltered list on the UI thread.
                    Device.BeginInvokeOnMainThread(ResetCollection);
                    return;
                }

                // Handlers reset the bound collection, so they run on the UI thread as well.
                Device.BeginInvokeOnMainThread(() => OnSearch?.Invoke(this, searchText));
            }, TaskScheduler.Default);
        }

        #endregion private helper methods

        #endregion Helper Methods
    }
}
