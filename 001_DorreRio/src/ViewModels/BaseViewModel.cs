/*
 * Base for the app's view models. It provides change notification for bindable properties and
 * default lifecycle hooks for derived classes to override. It also records which view model type
 * the navigation service reported as the origin when this instance was created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using DorreRio.Contracts.General;

namespace DorreRio.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        private string title = string.Empty;
        private readonly Type _navigatedFromType;
        
        protected readonly INavigationService _navigationService;

        private bool isBusy;
        private ICommand searchCommand;
        
        public ICommand SearchCommand { get => searchCommand; set => SetProperty(ref searchCommand, value); }
        
        public BaseViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            // Captured once here; later navigation does not change what IsNavigatedFrom compares
            // against.
            _navigatedFromType = _navigationService.GetNavigatedFrom();
        }

        public bool IsBusy
        {
            get => isBusy;
            set { SetProperty(ref isBusy, value); }
        }
        
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }
        
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            // Equal values return false and raise nothing; otherwise the field is stored,
            // onChanged runs, and then PropertyChanged fires with the caller's property name.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
        
        /// <summary>
        /// The default does no work and completes at once.
        /// </summary>
        public virtual Task InitializeAsync() => Task.FromResult(false);
        
        public virtual void OnAppearing() { }
        
        public virtual void OnDisappearing() { }

        public bool IsNavigatedFrom<TViewModel>() => IsNavigatedFrom(typeof(TViewModel));

        /// <summary>
        /// Exact type match: a view model deriving from the given type does not count.
        /// </summary>
        public bool IsNavigatedFrom(Type viewModel) => _navigatedFromType == viewModel;
    }
}
