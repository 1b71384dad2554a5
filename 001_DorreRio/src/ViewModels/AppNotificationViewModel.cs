/*
 * Loads app notifications from AppNotificationServices and maps them to AppNotificationDto through
 * AutoMapper. Any notification whose content carries a "url:" marker has a link extracted from it,
 * and all notifications are then shown in NotificationCollection. BrowserOpenCommand opens a given
 * link string in the device browser.
 */
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Entities;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using DorreRio.Services;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    public class AppNotificationViewModel : BaseViewModel
    {
        private ICommand browserOpenCommand;
        public ICommand BrowserOpenCommand
        {
            get
            {
                return browserOpenCommand ?? (browserOpenCommand =
                    new Command<string>(BrowserOpenActionAsync));
            }
        }

        public ObservableCollectionFast<AppNotificationDto> NotificationCollection { get; } =
           new ObservableCollectionFast<AppNotificationDto>();
        private readonly PageNavigationDetails _pageNavigationDetails;
        private readonly IMapper _mapper;
        private readonly AppNotificationServices _appNotificationServices;
        public AppNotificationViewModel(PageNavigationDetails pageNavigationDetails,
            INavigationService navigationService,
            IMapper mapper,
            AppNotificationServices appNotificationServices) : base(navigationService)
        {
            _pageNavigationDetails = pageNavigationDetails;
            _mapper = mapper;
            _appNotificationServices = appNotificationServices;
            Title = "Notifications Detail";
        }

        public override async Task InitializeAsync()
        {
            var entities = await _appNotificationServices.GetReportData().ConfigureAwait(true);
            IEnumerable<AppNotificationDto> appNotificationDto =
               _mapper.Map<IEnumerable<AppNotificationDto>>(entities);
            foreach (var dto in appNotificationDto)
            {
                if (dto.Content.ToString().Contains("url:"))
                {
                    // Splitting on "url:" and taking index 1 gives the text between the first
                    // marker and the next one, or up to the end when there is only one marker. For
                    // content "Details url:abc", url becomes "abc". Content itself is left
                    // unchanged.
                    dto.url = dto.Content.ToString().Split("url:")[1].ToString();
                }
                else
                {
                    dto.url = null;
                }
            }

            NotificationCollection.Reset(appNotificationDto);
        }
        private void BrowserOpenActionAsync(string url)
        {
            // The System.Uri constructor needs an absolute URI string and throws for null or
            // relative input.
            Device.OpenUri(new System.Uri(url));
        }
    }
}
