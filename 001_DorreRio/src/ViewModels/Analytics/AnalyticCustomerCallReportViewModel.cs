/*
 * Shows one field-force member's call report for the selected day, titled by that day, and lets
 * the user sync that day's trade visit data. The constructor builds the title and the bindable
 * email and date from the navigation details. InitializeAsync loads the report for that email and
 * date into the base collection. The sync command sends the same email and date to the shared sync
 * instance. The navigation details must carry a date before the view model is even constructed.
 */
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Services;
using DorreRio.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Analytics
{
    public class AnalyticCustomerCallReportViewModel : CollectionBaseViewModel<AnalyticCustomerCallReportDto>
    {
        private readonly IAnalyticCustomerCallReportService _customerCallReportService;
        private readonly PageNavigationDetails _pageNavDetails;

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

        public AnalyticCustomerCallReportViewModel
        (
            INavigationService navigationService,
            IAnalyticCustomerCallReportService customerCallReportService,
            PageNavigationDetails pageNavDetails
        ) : base(navigationService)
        {
            _customerCallReportService = customerCallReportService;
            _pageNavDetails = pageNavDetails;

            // The title reads SelectedDateTime.Value before the fallback on the next line, so a
            // null date throws here during construction. The day-month-year format uses the
            // current culture's month abbreviation.
            Title = pageNavDetails.SelectedDateTime.Value.ToString("dd MMM yyyy");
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
            // The email and date come from the navigation details each time, not from the bindable
            // properties, so edits to those properties do not change what is loaded.
            var customerCallReports = await _customerCallReportService.GetAnalyticCustomerCallReportAsync(_pageNavDetails.FieldForceEmail, _pageNavDetails.SelectedDateTime.Value);

            InitializeCollection(customerCallReports);
        }

        private void SyncNowAction()
        {
            // The sync is started and not awaited, and the shown collection is not reloaded
            // afterwards.
            SyncAppService.Instance.TradeVisitReportByDaySyncUp(_pageNavDetails.FieldForceEmail, _pageNavDetails.SelectedDateTime.Value);
        }
    }
}
