/*
 * Maps view-model types to page types once at construction. It then builds pages on demand,
 * resolves their view models from AppContainer, binds them, and shows them either as the
 * application's main page or pushed onto the AppShell navigation stack, calling the view model's
 * InitializeAsync afterwards. Popups follow the same create, resolve and bind path but are shown
 * through the community toolkit and return the popup's result. A caller can attach an ordered
 * collection of view-model types, and _currentIndex, _currentViewModel and
 * _navigationCollectionParentViewModel then track progress through it, so
 * AttachNavigationCollection has to run before the next and back-to-parent methods are used. Back
 * navigation recovers the current view-model type by looking up the top page's type among the
 * mapping values.
 */
using Autofac;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Models;
using DorreRio.ViewModels;
using DorreRio.ViewModels.Base;
using DorreRio.Views;
using DorreRio.Views.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DorreRio.Services.General
{
    public class NavigationService : INavigationService
    {
        protected static Xamarin.Forms.Application CurrentApplication => Xamarin.Forms.Application.Current;

        private readonly IAuthenticationService _authenticationService;
        private readonly ISettingsService _settingsService;
        private readonly ISessionService _sessionService;
        private readonly AppTimeManagementService _timeManagementService;
        /// <summary>
        /// View-model type to page type, filled only in the constructor; reverse lookups from page
        /// to view model scan its values and yield null when no entry matches.
        /// </summary>
        private readonly Dictionary<Type, Type> _mappings;
        /// <summary>
        /// Holds the caller's own collection reference, so the Clear in NavigateBackAsync empties
        /// the caller's collection as well.
        /// </summary>
        private Collection<Type> _attachedNavigationCollection;
        private Type _navigationCollectionParentViewModel;
        private Type _currentViewModel;

        /// <summary>
        /// -1 means no page from the attached collection has been pushed yet; otherwise it is the
        /// position of the last pushed one.
        /// </summary>
        private int _currentIndex = -1;

        public NavigationService(IAuthenticationService authenticationService, ISettingsService settingsService, ISessionService sessionService, AppTimeManagementService timeManagementService)
        {
            _authenticationService = authenticationService;
            _settingsService = settingsService;
            _sessionService = sessionService;
            _timeManagementService = timeManagementService;
            _mappings = new Dictionary<Type, Type>();
            CreatePageViewModelMappings();
        }

        /// <summary>
        /// Goes to the shell only when remember-me authentication is possible and the time check,
        /// initialized with the stored email, reports valid; every other path, including an invalid
        /// time, lands on the login page.
        /// </summary>
        public async Task InitializeAsync()
        {
            if (await _authenticationService.CanAuthenticateViaRememberMe().ConfigureAwait(true))
            {
                await _timeManagementService.Initialize(_settingsService.UserEmailSetting).ConfigureAwait(true);
                if (_timeManagementService.IsTimeValid)
                {
                    await _authenticationService.AuthenticateViaRememberMe().ConfigureAwait(true);

                    await NavigateToAsync<AppShellViewModel>().ConfigureAwait(false);
                    return;
                }
            }
            await NavigateToAsync<LoginViewModel>().ConfigureAwait(true);
        }

        public Task NavigateToAsync<TViewModel>() where TViewModel : BaseViewModel
        {
            return InternalNavigateToAsync(typeof(TViewModel), (object[])null);
        }

        public Task NavigateToAsync<TViewModel>(params object[] parameters) where TViewModel : BaseViewModel
        {
            return InternalNavigateToAsync(typeof(TViewModel), parameters);
        }

        public Task NavigateToAsync<TViewModel>(IEnumerable<NamedParameter> parameters) where TViewModel : BaseViewModel
        {
            return InternalNavigateToAsync(typeof(TViewModel), parameters);
        }

        public Task NavigateToAsync(Type viewModelType)
        {
            return InternalNavigateToAsync(viewModelType, (object[])null);
        }

        /// <summary>
        /// Returns null without showing anything when the main page isn't the AppShell; an unmapped
        /// view model throws from GetPageTypeForViewModel.
        /// </summary>
        public async Task<object> ShowPopupAsync<TViewModel>(params object[] parameters) where TViewModel : PopupBaseViewModel
        {
            var appShell = Application.Current.MainPage as AppShell;
            if (appShell is null) return null;
            
            
            var viewModelType = typeof(TViewModel);
            var pageType = GetPageTypeForViewModel(viewModelType);
            if (pageType == null) throw new Exception($"Mapping type {viewModelType} has no page");

            var instance = Activator.CreateInstance(pageType) as PopupBasePage;
            if (instance == null) throw new Exception("Unable to create " + pageType.Name + " Instance");

            var viewModel = parameters == null || parameters.Length == 0
                ? AppContainer.Resolve(viewModelType) as PopupBaseViewModel
                : AppContainer.Resolve(viewModelType, parameters) as PopupBaseViewModel;
            instance.BindingContext = viewModel;
            // The popup is started before the view model is initialized, so InitializeAsync runs
            // while the popup is on screen; the stored task completes with the popup's result once
            // it is dismissed.
            var resultTask = appShell.Navigation.ShowPopupAsync<object>(instance);
            await viewModel.InitializeAsync().ConfigureAwait(false);
            return await resultTask;
        }
        
        public async Task<TResult> ShowPopupAsync<TViewModel, TResult>(params object[] parameters) where TViewModel : PopupBaseViewModel
        {
            // The cast throws when the popup returns a value of another type, or null for a
            // value-type TResult.
            return (TResult) await ShowPopupAsync<TViewModel>(parameters);
        }
        
        public async Task ClearBackStack()
        {
            await CurrentApplication.MainPage.Navigation.PopToRootAsync().ConfigureAwait(false);
        }

        public Task NavigateToAsync(Type viewModelType, params object[] parameters)
        {
            return InternalNavigateToAsync(viewModelType, parameters);
        }

        /// <summary>
        /// Moves to the element after the current view model's runtime type in viewModelNavigateTo;
        /// for [A, B, C] with current B it navigates to C, and with current C it returns a
        /// completed task without navigating.
        /// </summary>
        [Obsolete]
        public Task NavigateToNextViewModelAsync<TCurrentViewModel>(TCurrentViewModel currentViewModel,
            IEnumerable<Type> viewModelNavigateTo, params object[] parameters)
            where TCurrentViewModel : BaseViewModel
        {
            var currentViewModelIndex = viewModelNavigateTo.IndexOf(currentViewModel.GetType());
            if(currentViewModelIndex + 1 == viewModelNavigateTo.Count())
            {
                return Task.FromResult(false);
            }
            var navigateToViewModelType = viewModelNavigateTo.ElementAt(currentViewModelIndex + 1);

            if(parameters != null && parameters.Length > 0)
            {
                var pageDetails = parameters.FirstOrDefault(x => x.GetType() == typeof(PageNavigationDetails)) as PageNavigationDetails;
                if(pageDetails != null)
                {
                    // Only applies when a parameter's exact runtime type is PageNavigationDetails:
                    // if the next target is FieldForceSelectionViewModel and the signed-in user's
                    // LevelCode is "07", that step is skipped (index + 2) and the details are
                    // filled from the current user.
                    if(navigateToViewModelType == typeof(FieldForceSelectionViewModel) && _sessionService.IsUserAuthenticated && _sessionService.CurrentUser.LevelCode == "07")
                    { 
                        navigateToViewModelType = viewModelNavigateTo.ElementAt(currentViewModelIndex + 2);
                        pageDetails.FieldForceEmail = _sessionService.CurrentUser.EmailAddress;
                        pageDetails.LevelCode = _sessionService.CurrentUser.LevelCode;
                        pageDetails.FieldForceName = _sessionService.CurrentUser.Username;
                    }
                    // Records the source view-model type in the same details object that is passed
                    // on to the target.
                    pageDetails.NavigatedFromVewModel = currentViewModel.GetType();
                }
            }
            return InternalNavigateToAsync(navigateToViewModelType, parameters);
        }

        /// <summary>
        /// Stores the generic argument, not the instance's runtime type, as the parent;
        /// NavigateBackAsync compares it with the type recorded by InternalNavigateToAsync, so both
        /// must be the exact same type. Resetting the index makes the next call go to the first
        /// element.
        /// </summary>
        public void AttachNavigationCollection<TCurrentViewModel>(TCurrentViewModel currentViewModel,
            Collection<Type> viewModels) where TCurrentViewModel : BaseViewModel
        {
            _navigationCollectionParentViewModel = typeof(TCurrentViewModel);
            _attachedNavigationCollection = viewModels;
            _currentIndex = -1;
        }

        /// <summary>
        /// Increments _currentIndex before pushing, so after the first call it is 0 and points at
        /// the page just shown.
        /// </summary>
        public async Task NavigateToNextViewModelAsync(params object[] parameters)
        {
            if (!HasNextNavigationPage()) return;

            var navigateToViewModelType = GetNextNavigationViewModel();

            if (navigateToViewModelType is null)
                return;
            _currentIndex++;
            await InternalNavigateToAsync(navigateToViewModelType, parameters);
        }

        /// <summary>
        /// With 3 attached types: at -1 the answer is true, at index 1 it is true (2 &lt; 3), and
        /// at index 2 it is false.
        /// </summary>
        public bool HasNextNavigationPage()
        {
            if (_currentIndex == -1)
            {
                return _attachedNavigationCollection.Count > 0;
            }
            return _currentIndex
                   + 1 < _attachedNavigationCollection.Count();
        }


        public Type GetNextNavigationViewModel()
        {
            if (!HasNextNavigationPage()) return null;

            return _attachedNavigationCollection.ElementAtOrDefault(_currentIndex + 1);
        }

        /// <summary>
        /// Removes pages above the first collection page straight from the stack, one per index
        /// from _currentIndex down to 1, then pops the first collection page through
        /// NavigateBackAsync. With _currentIndex 2, two pages are removed and the index falls to 0;
        /// the pop then decrements it to -1 and reveals the parent.
        /// </summary>
        public async Task NavigateBackToAttachedCollectionParentAsync()
        {
            var application = CurrentApplication.MainPage as AppShell;

            if (application is null) return;

            for (var i = _currentIndex; i > 0; --i)
            {
                var page = _attachedNavigationCollection.ElementAtOrDefault(i);

                if (page is null)
                    break;

                var navigationStack = application.Navigation.NavigationStack;
                // _currentViewModel is not updated in this loop; NavigateBackAsync sets it from
                // the page left on top.
                application.Navigation.RemovePage(navigationStack[navigationStack.Count() - 1]);
                _currentIndex--;
            }

            await NavigateBackAsync();
        }

        public async Task NavigateBackAsync()
        {
            // Leaving the parent page itself ends the attached flow, so the collection is emptied
            // and the index reset before the pop.
            if (_currentViewModel == _navigationCollectionParentViewModel)
            {
                _attachedNavigationCollection.Clear();
                _navigationCollectionParentViewModel = null;
                _currentIndex = -1;
            }

            // Inside the flow each back step moves the index one position toward -1, keeping
            // HasNextNavigationPage in line with the stack.
            if (_currentIndex != -1)
            {
                _currentIndex--;
            }

            var appShell = CurrentApplication.MainPage as AppShell;

            // Falls back to the main page's own navigation when the shell isn't shown.
            var navigation = appShell is null ? CurrentApplication.MainPage.Navigation : appShell.Navigation;

            await navigation.PopAsync();

            var navigationCount = navigation.NavigationStack.Count;
            if (navigationCount < 1) return;

            var currentPage = navigation
                .NavigationStack.ElementAtOrDefault(navigationCount - 1);

            if (!(currentPage is null))
            {
                // The new top page's type is looked up among the mapping values; an unmapped page
                // leaves _currentViewModel null.
                _currentViewModel = _mappings.FirstOrDefault(x => x.Value == currentPage.GetType()).Key;
            }
        }

        /// <summary>
        /// Removes the page just below the top, so the next back step skips it; the stack needs at
        /// least two pages or the index is out of range. Does nothing when the shell isn't the main
        /// page.
        /// </summary>
        public virtual Task RemoveLastFromBackStackAsync()
        {
            var appShell = CurrentApplication.MainPage as AppShell;
            if (appShell != null)
            {
                appShell.Navigation.RemovePage(
                    appShell.Navigation.NavigationStack[appShell.Navigation.NavigationStack.Count - 2]);
            }

            return Task.FromResult(true);
        }

        public async Task PopToRootAsync()
        {
            var appShell = CurrentApplication.MainPage as AppShell;
            if (appShell != null)
            {
                _currentViewModel = typeof(AppShell);
                await appShell.Navigation.PopToRootAsync();
            }
        }

        /// <summary>
        /// Returns the view-model type mapped to the top page of the shell stack, or null when the
        /// shell isn't shown, the stack is empty or the page type has no mapping.
        /// </summary>
        public Type GetNavigatedFrom()
        {
            var appShell = CurrentApplication.MainPage as AppShell;

            if (appShell is null)
                return null;
            
            var navigationCount = appShell.Navigation.NavigationStack.Count;
            
            if (navigationCount < 1) 
                return null;

            var currentPage = appShell.Navigation.NavigationStack[navigationCount - 1];

            if (!(currentPage is null))
            {
                return _mappings.FirstOrDefault(x => x.Value == currentPage.GetType()).Key;
            }

            return null;
        }

        /// <summary>
        /// Any exception from mapping lookup, page creation or navigation is reported through
        /// Crashes.TrackError and not rethrown, so the returned task completes normally even when
        /// nothing was shown.
        /// </summary>
        protected virtual async Task InternalNavigateToAsync(Type viewModelType, params object[] parameters)
        {
            try
            {
                var page = CreateAndBindPage(viewModelType, parameters);
                BindViewModelNavigateEvents(page);
                // Recorded before the push so that NavigateBackAsync can compare it with the
                // collection parent; the named-parameter overload records it the same way.
                _currentViewModel = viewModelType;
                await NavigateToViewModelAsync(page).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                global::Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
            }

        }

        protected virtual async Task InternalNavigateToAsync(Type viewModelType, IEnumerable<NamedParameter> namedParameters)
        {
            try
            {
                var page = CreateAndBindPage(viewModelType, namedParameters);
                BindViewModelNavigateEvents(page);
                _currentViewModel = viewModelType;
                await NavigateToViewModelAsync(page).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                global::Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
            }
            
        }

        private void BindViewModelNavigateEvents(Page page)
        {
            var baseViewModel = page.BindingContext as BaseViewModel;
            if (baseViewModel != null)
            {
                // Each created page gets its own pair of handlers that capture the view model
                // bound at creation time.
                page.Appearing += (sender, e) => { baseViewModel.OnAppearing(); };
                page.Disappearing += (sender, e) => { baseViewModel.OnDisappearing(); };
            }
        }

        /// <summary>
        /// AppShell and LoginPage replace the main page, discarding any navigation stack; other
        /// pages are pushed onto the shell when it is showing, with the flyout closed, and replace
        /// the main page otherwise.
        /// </summary>
        private async Task NavigateToViewModelAsync(Page page)
        {
            var container = page.BindingContext as BaseViewModel;

            // Set master to menu and remaining pages navigate to master
            if (page is AppShell)
            {
                CurrentApplication.MainPage = page;
            }
            else if (page is LoginPage)
            {
                CurrentApplication.MainPage = page;
            }
            else if (CurrentApplication.MainPage is AppShell mainPage)
            {
                await mainPage.Navigation.PushAsync(page).ConfigureAwait(true);
                mainPage.FlyoutIsPresented = false;
            }
            else
            {
                CurrentApplication.MainPage = page;
            }

            // Initialization runs only after the page has been set or pushed.
            await container.InitializeAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unmapped view model, so the null checks in callers
        /// only catch a mapping stored as null.
        /// </summary>
        protected Type GetPageTypeForViewModel(Type viewModelType)
        {
            if (!_mappings.ContainsKey(viewModelType))
            {
                throw new KeyNotFoundException($"No map for {viewModelType} was found on navigation mappings");
            }

            return _mappings[viewModelType];
        }

        protected Page CreateAndBindPage(Type viewModelType, params object[] parameters)
        {
            var pageType = GetPageTypeForViewModel(viewModelType);
            if (pageType == null) throw new Exception($"Mapping type for {viewModelType} is not a page");

            var instance = Activator.CreateInstance(pageType) as Page;
            if (instance == null) throw new Exception("Unable to create " + pageType.Name + " Instance");
            
            BaseViewModel viewModel;

            // A null or empty argument array uses the Resolve overload without parameters.
            if (parameters == null || parameters.Length == 0)
            {
                viewModel = AppContainer.Resolve(viewModelType) as BaseViewModel;
            }
            else
            {
                viewModel = AppContainer.Resolve(viewModelType, parameters) as BaseViewModel;
            }
            
            instance.BindingContext = viewModel;

            if (instance is BasePage basePage)
            {
                // Called after BindingContext is set and before the page is shown or its view
                // model initialized.
                basePage.OnViewModelInitializedAsync();
            }

            return instance;
        }

        /// <summary>
        /// Same steps as the positional overload, but the view model is resolved with named
        /// constructor parameters and OnViewModelInitializedAsync is not called.
        /// </summary>
        protected Page CreateAndBindPage(Type viewModelType, IEnumerable<NamedParameter> parameters)
        {
            var pageType = GetPageTypeForViewModel(viewModelType);

            if (pageType == null)
                throw new Exception($"Mapping type for {viewModelType} is not a page");
            
            var instance = Activator.CreateInstance(pageType) as Page;
            if (instance == null) throw new Exception("Unable to create " + pageType.Name + " Instance");
            var viewModel = AppContainer.Resolve(viewModelType, parameters) as BaseViewModel;
            instance.BindingContext = viewModel;

            return instance;
        }

        /// <summary>
        /// Any failure is reported and rethrown, so the constructor fails; this includes
        /// Dictionary.Add on a view-model type mapped twice, for example one already added by
        /// SetStaticMappings.
        /// </summary>
        private void CreatePageViewModelMappings()
        {
            try
            {
                SetStaticMappings();

                var assemblyTypes = from t in Assembly.GetAssembly(typeof(App)).GetTypes()
                                    where t.IsInterface == false
                                    select t;

                var types = (from t in assemblyTypes
                             where
                                 typeof(BaseViewModel).IsAssignableFrom(t) ||
                                 typeof(PopupBaseViewModel).IsAssignableFrom(t)
                             where t.IsAbstract == false
                             select t).ToList();
                // Candidate pages are concrete ContentPage or PopupBasePage types from the same
                // assembly as App.
                var pages = (from p in assemblyTypes
                             where p.IsAbstract == false
                             where typeof(ContentPage).IsAssignableFrom(p) || typeof(PopupBasePage).IsAssignableFrom(p)
                             select p).ToList();

                string[] nameEndings = new[] {"Page", "View", ""};

                foreach (var type in types)
                {
                    // Every "ViewModel" occurrence is removed, then "Page", "View" and no suffix
                    // are tried in that order, ignoring case; LoginViewModel becomes "Login" and
                    // maps to LoginPage before any LoginView. View models with no matching page
                    // get no entry.
                    var baseName = type.Name.Replace("ViewModel", "");
                    foreach (var matchName in nameEndings)
                    {
                        var page = pages.FirstOrDefault(x => x.Name.Equals(baseName + matchName, StringComparison.OrdinalIgnoreCase));
                        if (page != null)
                        {
                            _mappings.Add(type, page);
                            break;
                        }

                    }
                }
            }
            catch (Exception e)
            {
                global::Microsoft.AppCenter.Crashes.Crashes.TrackError(e);
                throw;
            }
        }

        private void SetStaticMappings()
        {
            _mappings.Add(typeof(AppShellViewModel), typeof(AppShell));
        }

        private Type GetPageForViewModel<TViewModel>() where TViewModel : BaseViewModel
        {
            return GetPageForViewModel(typeof(TViewModel));
        }

        private Type GetPageForViewModel(Type viewModel)
        {
            return _mappings.FirstOrDefault(x => x.Key == viewModel).Value;
        }
    }
}
