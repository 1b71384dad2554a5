/*
 * Loads field-force entries, already grouped by FieldForceServices, into a bindable grouped
 * collection. When an entry is picked, it copies the entry's email, name and level code into the
 * injected PageNavigationDetails, then navigates to the view model that object names.
 * InitializeAsync fills the list, and selection reads only the tapped item.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Services;
using DorreRio.ViewModels;
using Plugin.Media;
using Xamarin.Forms;
using DorreRio.Contracts.General;

namespace DorreRio.ViewModels
{
    public class FieldForceSelectionViewModel : BaseViewModel
    {
        #region Properties

        private ICommand selectionChangedCommand;

        public ICommand SelectionChangedCommand => selectionChangedCommand ??= new Command<FieldForceDto>(SelectionChangedAction);

        public GroupableObservableCollection<FieldForceDto> FieldForceCollection { get; } = new GroupableObservableCollection<FieldForceDto>();

        #endregion

        private readonly PageNavigationDetails _pageNavDetails;
        private readonly FieldForceServices _fieldForceServices;

        public FieldForceSelectionViewModel(PageNavigationDetails pageNavDetails, INavigationService navigationService, FieldForceServices fieldForceServices)
                                        : base(navigationService)
        {
            Title = "Field Force";

            _pageNavDetails = pageNavDetails;
            _fieldForceServices = fieldForceServices;
        }

        public override async Task InitializeAsync()
        {
            await InitializeFieldForceCollection().ConfigureAwait(false);
        }

        /// <summary>
        /// This handler is async void because it runs as a command handler. A null argument, such
        /// as when the selection is cleared, is ignored.
        /// </summary>
        private async void SelectionChangedAction(FieldForceDto fieldForce)
        {
            if (fieldForce is null)
            {
                return;
            }

            // These writes change the injected PageNavigationDetails instance, and the same
            // instance is passed as the navigation parameter below.
            _pageNavDetails.FieldForceEmail = fieldForce.EmailAddress;
            _pageNavDetails.FieldForceName = fieldForce.FieldForceName;
            _pageNavDetails.LevelCode = fieldForce.LevelCode;

            await _navigationService.NavigateToNextViewModelAsync<FieldForceSelectionViewModel>(this, _pageNavDetails.ViewModelNavigateTo, _pageNavDetails).ConfigureAwait(false);
        }

        private async Task InitializeFieldForceCollection()
        {
            // Resumes on the captured context, so the bound collection is reset there.
            var collection = await _fieldForceServices.GetAllFieldForceByGroupAsync().ConfigureAwait(true);
            // A null result leaves the collection as it was.
            if (collection is null)
            {
                return;
            }

            FieldForceCollection.Reset(collection);

        }

    }
}
