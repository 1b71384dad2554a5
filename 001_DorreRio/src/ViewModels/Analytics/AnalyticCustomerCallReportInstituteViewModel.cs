/*
 * Shows one field-force member's customer-visit report for one day as a bindable collection, and
 * can push that day's data out through a sync service. The constructor copies the email and date
 * from the navigation details into bindable properties. InitializeAsync then asks the report
 * service for that email and date and hands the result to the base collection. The sync command
 * sends the same email and date to the shared sync instance. Both the load and the sync read
 * SelectedDateTime.Value, so the navigation details must carry a date before either runs.
 */
using DorreRio.ViewModels.Base;
using System;
using Xamarin.Forms;
using Autofac;
using System.Threading.Tasks;
using DorreRio.Models;
using DorreRio.Helpers;
using DorreRio.Services;
using System.Windows.Input;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Models.Dtos.Analytics;

namespace DorreRio.ViewModels.Analytics
{
    public class AnalyticCustomerCallReportInstituteViewModel : CollectionBaseViewModel<AnalyticCustomerCallReportInstituteDto>
    {
        private readonly IAnalyticCustomerCallReportInstituteService _customerCallReportInstituteService;
        private readonly PageNavigationDetails _pageNavDetails;
        private readonly ISessionService _sessionService;

        private DateTime reportingDateTime;
        private string fieldForceEmailAddress;
        private ICommand syncNowCommand;

        //Fields
        public DateTime ReportingDateTime
        {
            get => reportingDateTime;
            set => SetProperty(ref reportingDateTime, value);
        }

        public string FieldForceEmailAddress
        {
            get => fieldForceEmailAddress;
            set => SetProperty(ref fieldForceEmailAddress, value);
        }

        //Commands
        public ICommand SyncNowCommand => syncNowCommand ?? (syncNowCommand = new Command(SyncNowAction));

        public AnalyticCustomerCallReportInstituteViewModel
        (
            INavigationService navigationService,
            IAnalyticCustomerCallReportInstituteService customerCallReportInstituteService,
            PageNavigationDetails pageNavDetails,
            ISessionService sessionService
        ) : base(navigationService)
        {
            _customerCallReportInstituteService = customerCallReportInstituteService;
            _pageNavDetails = pageNavDetails;
            _sessionService = sessionService;

            Title = "Customer Visit ";
            // A missing date falls back to DateTime.MinValue for display only, so the constructor
            // does not throw when no date is set.
            ReportingDateTime = _pageNavDetails.SelectedDateTime ?? DateTime.MinValue;
            FieldForceEmailAddress = _pageNavDetails.FieldForceEmail;
        }

        public override async Task InitializeAsync()
        {
            await InitializeCollectionAsync();
        }

        //Init
        async Task InitializeCollectionAsync()
        {
            // Unlike the constructor, this reads SelectedDateTime.Value with no fallback, so a
            // null date throws InvalidOperationException here before the service is called.
            var customerCallReportInstitutes = await _customerCallReportInstituteService.GetAnalyticCustomerCallReportInstituteAsync(_pageNavDetails.FieldForceEmail, _pageNavDetails.SelectedDateTime.Value);

            // Whatever the service returns goes straight to the base class, which fills the bound
            // collection.
            InitializeCollection(customerCallReportInstitutes);
        }

        private void SyncNowAction()
        {
            // The sync is fire-and-forget from the command: nothing is awaited and the loaded
            // collection is not reloaded afterwards.
            SyncAppService.Instance.CustomerCallReportInstituteByDaySyncUp(_pageNavDetails.FieldForceEmail, _pageNavDetails.SelectedDateTime.Value);
        }
    }
}
