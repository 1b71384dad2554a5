/*
 * Lists doctor additions grouped by approval state and sends add and selection actions to the
 * doctor addition screen. The list is not loaded in InitializeAsync. It reloads each time a
 * DoctorManagementPage sends "RefreshCollectionList". The reload clears DoctorItems, fetches every
 * addition with its children, maps them to DTOs, and groups them by ApprovalState into headed
 * groups. Adding is allowed only for a session user whose level code is "07". Selecting an item
 * opens the same addition view model with that item passed in.
 */
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Enums;
using DorreRio.Exceptions;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Views;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Command = Xamarin.Forms.Command;
using PhotoSize = Plugin.Media.Abstractions.PhotoSize;

namespace DorreRio.ViewModels
{
    public class DoctorManagementViewModel : BaseViewModel
    {
        private DoctorAdditionDto selectedDoctorItem;
        private ICommand addCommand;
        private ICommand selectionChangedCommand;

        private readonly PageNavigationDetails _pageNavigationDetails;
        private readonly IDoctorAdditionRepository _doctorAdditionRepository;
        private readonly IMapper _mapper;
        private readonly ISessionService _sessionService;

        /// <summary>
        /// Get-only, so the same collection instance is cleared and refilled on every reload and
        /// existing bindings keep working.
        /// </summary>
        public GroupableObservableCollection<DoctorAdditionDto> DoctorItems { get; } = new GroupableObservableCollection<DoctorAdditionDto>();
        public DoctorAdditionDto SelectedDoctorItem
        {
            get => selectedDoctorItem;
            set => SetProperty(ref selectedDoctorItem, value);
        }
        /// <summary>
        /// Each command is created on first access and then cached, so the view always binds to one
        /// instance.
        /// </summary>
        public ICommand AddCommand => addCommand ?? (addCommand = new Command(AddAction));
        public ICommand SelectionChangedCommand => selectionChangedCommand ?? (selectionChangedCommand = new Command(SelectionChangedAction));


        public DoctorManagementViewModel(PageNavigationDetails pageNavigationDetails, IDoctorAdditionRepository doctorAdditionRepository, IMapper mapper, ISessionService sessionService, INavigationService navigationService) : base(navigationService)
        {
            Title = "Doctor Management";
            _pageNavigationDetails = pageNavigationDetails;
            _doctorAdditionRepository = doctorAdditionRepository;
            _mapper = mapper;
            _sessionService = sessionService;
            // The list is filled only when the page sends "RefreshCollectionList", which it does
            // on appearing, before InitializeAsync runs; so the subscription starts here.
            InitializeMessagingCenter();
        }

        public override Task InitializeAsync()
        {
            return Task.CompletedTask;
        }


        private async Task InitializeDoctorAdditionCollection()
        {
            // Cleared first, so a refresh replaces the groups instead of appending a second copy
            // of every addition.
            DoctorItems.Clear();
            var doctorAdditionList = await _doctorAdditionRepository.GetAllWithChildrenAsync(recursive: true);

            // GroupBy yields only states that occur, so an empty state gets no group.
            // ApprovalState.None is headed "Pending", and any value outside the three named states
            // is headed "Unknown". The short name is the first letter of the heading, e.g.
            // Approved gives "Approved" and "A". Groups are then ordered by their Heading.
            var groupByStatusDoctorAdditionCollection = _mapper.Map<IEnumerable<DoctorAdditionDto>>(doctorAdditionList)
                .GroupBy(d => d.ApprovalState)
                .Select(group => new GroupableCollection<DoctorAdditionDto>(
                        key: group.Key switch
                        {
                            ApprovalState.None => "Pending",
                            ApprovalState.Approved => "Approved",
                            ApprovalState.Rejected => "Rejected",
                            _ => "Unknown"
                        },
                        shortName: (group.Key switch
                        {
                            ApprovalState.None => "Pending",
                            ApprovalState.Approved => "Approved",
                            ApprovalState.Rejected => "Rejected",
                            _ => "Unknown"
                        }).Substring(0, 1),
                        items: group))
                .OrderBy(g => g.Heading);

            DoctorItems.AddRange(groupByStatusDoctorAdditionCollection);
        }

        private Task InitializeMessagingCenter()
        {
            // The handler is tied to this instance and reacts only to messages whose sender is a
            // DoctorManagementPage.
            MessagingCenter.Subscribe<DoctorManagementPage>(this, "RefreshCollectionList", (sender) =>
             {
                 InitializeDoctorAdditionCollection();
             });

            return Task.CompletedTask;
        }

        private void AddAction()
        {
            // For any other level code the command quietly does nothing, with no navigation and no
            // message.
            if (_sessionService.CurrentUser.LevelCode != "07")
            {
                return;
            }
            _navigationService.NavigateToAsync<DoctorAdditionViewModel>();
        }
        private void SelectionChangedAction(object obj)
        {
            // A null parameter or one of another type, such as when the selection is cleared, is
            // ignored.
            if (!(obj is DoctorAdditionDto doctorAdditionDto))
            {
                return;
            }

            // The selected DTO is passed along so the addition view model opens that existing
            // entry.
            _navigationService.NavigateToAsync<DoctorAdditionViewModel>(doctorAdditionDto);
        }
    }
}
