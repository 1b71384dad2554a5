/*
 * Drives a dashboard page that shows a bundled HTML asset in a web view and fills it with
 * analytics data once the web view has navigated. The constructor points the web view at
 * Dashboard/index.html. The navigated command loads analytic entities for the field force email in
 * the navigation details and maps them to DTOs. It then serializes those DTOs and the session
 * naming scheme to JSON and sends them as a script call under the InvokeWebViewEval message.
 */
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Dependencies;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    public class DashboardViewModel : BaseViewModel
    {
        public string WebViewSource
        {
            get => webViewSource;
            set => SetProperty(ref webViewSource, value);
        }

        public ICommand WebViewNavigatedCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance.
                return _webViewNavigatedCommand ??
                  (_webViewNavigatedCommand = new Command(WebViewNavigatedAction));
            }
        }

        private string webViewSource = "";
        private ICommand _webViewNavigatedCommand;
        private readonly ISessionService _sessionService;
        private readonly IDashboardAnalyticRepository _dashboardAnalyticRepository;
        private readonly PageNavigationDetails _pageNavDetails;
        private readonly IMapper _mapper;

        public DashboardViewModel(
            PageNavigationDetails pageNavDetails,
            IMapper mapper,
            ISessionService sessionService,
            INavigationService navigationService,
            IDashboardAnalyticRepository dashboardAnalyticRepository) : base(navigationService)
        {
            _sessionService = sessionService;
            _dashboardAnalyticRepository = dashboardAnalyticRepository;
            _pageNavDetails = pageNavDetails;
            _mapper = mapper;

            Title = "Dashboard";
            // Resolves the asset URL through the platform-specific IFileManager registered with
            // DependencyService.
            WebViewSource = DependencyService.Get<IFileManager>().GetAssetsUrl("Dashboard/index.html");
        }

        public override async Task InitializeAsync()
        {
            // Nothing is loaded here; data loading waits for the web view's navigated event.
            await Task.FromResult(true).ConfigureAwait(false);
        }

        /// <summary>
        /// Declared async void to fit the Command action signature, so no caller observes an
        /// exception thrown here.
        /// </summary>
        private async void WebViewNavigatedAction(object obj)
        {
            // ConfigureAwait(true) resumes on the captured context, so the MessagingCenter send
            // below runs there rather than on a pool thread.
            IEnumerable<Entities.DashboardAnalyticEntity> dashboardAnalyticEntities
                = await _dashboardAnalyticRepository.GetByFieldForceEmailAddress(_pageNavDetails.FieldForceEmail).ConfigureAwait(true);

            string dashboardResponse = JsonConvert.SerializeObject(_mapper.Map<IEnumerable<DashboardAnalyticDto>>(dashboardAnalyticEntities));
            string namingScheme = JsonConvert.SerializeObject(_sessionService.NamingScheme);
            // Builds a string such as populateData.call(this, [...], {...}), where both arguments
            // are JSON text placed inline as JavaScript literals.
            MessagingCenter.Send(this, "InvokeWebViewEval", string.Concat("populateData.call(this, ", dashboardResponse, ", ", namingScheme, ")"));
        }
    }
}
