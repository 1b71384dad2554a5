/*
 * Presents the management menu and opens the screen for the chosen entry. InitializeAsync adds two
 * fixed entries, each naming the view model to open and an active flag read from the session
 * configuration. Both entries take that flag from the same doctor-management setting. Selecting an
 * entry navigates to its view model and passes along the PageNavigationDetails this view model
 * received.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    public class ManagementViewModel : BaseViewModel
    {
        public ObservableCollectionFast<ManagementItemDto> ManagementItems { get; } =
            new ObservableCollectionFast<ManagementItemDto>();

        private ICommand selectionChangedCommand;
        public ICommand SelectionChangedCommand => selectionChangedCommand ??
            (selectionChangedCommand = new Command<ManagementItemDto>(SelectionChangedAction));

        private readonly PageNavigationDetails _pageNavigationDetails;
        private readonly ISessionService _sessionService;

        public ManagementViewModel(
            PageNavigationDetails pageNavigationDetails,
            INavigationService navigationService,
            ISessionService sessionService) : base(navigationService)
        {
            Title = "Management";

            _pageNavigationDetails = pageNavigationDetails;
            _sessionService = sessionService;
        }

        /// <summary>
        /// Initializes the management collection
        /// </summary>
        /// <returns>async task</returns>
        public override Task InitializeAsync()
        {
            // Entries are added with IsActive set rather than filtered out, unlike
            // MapSelectionViewModel, which keeps only the active ones.
            ManagementItems.AddRange(new List<ManagementItemDto>
            {

                new ManagementItemDto
                {
                    Name = "Doctors",
                    Icon = "\uF0F0",
                    FontFamily = "FAS",
                    Details = "View or add new doctors",
                    ViewModelNavigateTo = typeof(DoctorManagementViewModel),
                    IsActive = _sessionService.Configuration.IsDoctorManagementEnabled
                },
				new ManagementItemDto
				{
					Name = "Customer Share",
					Icon = "\uF3E0",
					FontFamily = "FAS",
					Details = "Manage Customer share",
					ViewModelNavigateTo = typeof(CustomerManagementViewModel),
					IsActive = _sessionService.Configuration.IsDoctorManagementEnabled
				},
			});

            return Task.CompletedTask;
        }

        /// <summary>
        /// A null item is ignored, which covers a cleared selection. Otherwise the item's
        /// ViewModelNavigateTo type decides the target, and the PageNavigationDetails instance is
        /// passed on unchanged.
        /// </summary>
        private async void SelectionChangedAction(ManagementItemDto managementItem)
        {
            if (managementItem == null)
                return;

            await _navigationService.NavigateToAsync(
                    managementItem.ViewModelNavigateTo,
                    _pageNavigationDetails)
                .ConfigureAwait(false);
        }
    }
}
