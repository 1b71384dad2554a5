using Autofac;
using DorreRio.ViewModels;
using DorreRio.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.General
{
    /// <summary>
    /// View model based navigation: pages are addressed by view model type, not by page.
    /// </summary>
    public interface INavigationService
    {
        /// <summary>
        /// Initialize the navigation service.
        /// </summary>
        /// <returns>await this to ensure initialization</returns>
        Task InitializeAsync();

        /// <summary>
        /// Naviagate to view model asynchronous.
        /// </summary>
        /// <typeparam name="TViewModel">The view model</typeparam>
        /// <returns>await this to ensure navigation occur properly</returns>
        Task NavigateToAsync<TViewModel>() where TViewModel : BaseViewModel;

        /// <summary>
        /// Naviagate to view model asynchronous.
        /// </summary>
        /// <param name="viewModelType">The type of view model</param>
        /// <returns>await this to ensure navigation occur properly</returns>
        Task NavigateToAsync(Type viewModelType);

        /// <summary>
        /// Naviagate to view model asynchronous. Pass some parameter to the view model as well.
        /// </summary>
        /// <typeparam name="TViewModel">The view model</typeparam>
        /// <param name="parameters">The object to carry arround in constructor view model.</param>
        /// <returns>await this</returns>
        Task NavigateToAsync<TViewModel>(params object[] parameters) where TViewModel : BaseViewModel;

        /// <summary>
        /// Named parameters are matched to constructor arguments by name instead of by position.
        /// </summary>
        Task NavigateToAsync<TViewModel>(IEnumerable<NamedParameter> parameters) where TViewModel : BaseViewModel;

        /// <summary>
        /// Shows the popup view model with the given parameters
        /// </summary>
        /// <typeparam name="TViewModel">The type for the popup view model</typeparam>
        /// <param name="parameters">The parameters to pass to the popup view model</param>
        Task<object> ShowPopupAsync<TViewModel>(params object[] parameters) where TViewModel : PopupBaseViewModel;

        /// <summary>
        /// Adds a popup to the navigation stack and waits until it has been completed before removing it
        /// from the navigation stack and returning the result
        /// </summary>
        /// <typeparam name="TViewModel">The type for the popup view model</typeparam>
        /// <typeparam name="TResult">The type to be returned from the popup</typeparam>
        /// <param name="parameters">The parameters to pass to the popup view model</param>
        Task<TResult> ShowPopupAsync<TViewModel, TResult>(params object[] parameters) where TViewModel : PopupBaseViewModel;

        /// <summary>
        /// Naviagate to view model asynchronous, pass object parameter for view model.
        /// </summary>
        /// <param name="viewModelType">The type of view model</param>
        /// <param name="parameters">The object to carry arround in constructor view model.</param>
        /// <returns>await this to ensure navigation occur properly</returns>
        Task NavigateToAsync(Type viewModelType, params object[] parameters);

        /// <summary>
        /// Moves from the current view model to the next type in the supplied sequence, passing the
        /// parameters on.
        /// </summary>
        Task NavigateToNextViewModelAsync<TCurrentViewModel>(TCurrentViewModel currentViewModel, IEnumerable<Type> viewModelNavigateTo, params object[] parameters) where TCurrentViewModel : BaseViewModel;

        /// <summary>
        /// Navigate back to root view model.
        /// </summary>
        /// <returns>await this to ensure navigation occur properly.</returns>
        Task PopToRootAsync();

        /// <summary>
        /// Navigate back to previous view model.
        /// </summary>
        /// <returns>await this to ensure navigation occur properly</returns>
        Task NavigateBackAsync();

        /// <summary>
        /// Navigate back to attached collection.
        /// </summary>
        Task NavigateBackToAttachedCollectionParentAsync();

        /// <summary>
        /// Clears the pages kept behind the current one so back navigation cannot return to them.
        /// </summary>
        Task ClearBackStack();

        /// <summary>
        /// Removes only the most recent entry behind the current page.
        /// </summary>
        Task RemoveLastFromBackStackAsync();

        /// <summary>
        /// Returns the view model type navigation arrived from.
        /// </summary>
        Type GetNavigatedFrom();

        /// <summary>
        /// Tells whether the attached navigation collection still has a page to visit.
        /// </summary>
        bool HasNextNavigationPage();

        /// <summary>
        /// Returns the next view model type in the attached collection.
        /// </summary>
        Type GetNextNavigationViewModel();

        /// <summary>
        /// Goes to the next page of the attached collection, passing the parameters on.
        /// </summary>
        Task NavigateToNextViewModelAsync(params object[] parameters);

        /// <summary>
        /// Attaches an ordered list of view model types that later next and back calls walk
        /// through.
        /// </summary>
        void AttachNavigationCollection<TCurrentViewModel>(TCurrentViewModel currentViewModel, System.Collections.ObjectModel.Collection<Type> viewModels) where TCurrentViewModel : BaseViewModel;
    }
}
