/*
 * Loads the product order report for one field force member and one previously chosen date, and
 * lets the user trigger a day sync for that same date. The constructor copies the date and email
 * from the shared PageNavigationDetails. InitializeAsync fetches the report through the trade
 * order service into the inherited collection. SyncNowCommand hands the same date and email to
 * SyncAppService. Both the load and the sync do nothing when no date was selected.
 */
using AutoMapper;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos.Analytics;
using DorreRio.Models.Requests;
using DorreRio.Models.Requests.Trade;
using DorreRio.Services;
using DorreRio.ViewModels.Base;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using LanriZa.HttpClient;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Analytics
{
    public class AnalyticTradeOrderViewModel : CollectionBaseViewModel<AnalyticTradeOrderDto>
    {
        #region field
        /// <summary>
        /// Holds DateTime.MinValue when the page was opened without a selected date, because the
        /// constructor falls back to that value.
        /// </summary>
        private DateTime reportingDateTime = default;
        private string fieldForceEmailAddress;
        private ICommand syncNowCommand;

        #endregion field


        #region Service
        private readonly IAnalyticTradeOrderService _tradeOrderService;
        private readonly ISessionService _sessionService;
        private readonly IDialogService _dialogService;
        private readonly IHttpClientService _httpClientService;
        private readonly PageNavigationDetails _pageNavDetails;
        #endregion Service

        #region Property  
        public DateTime ReportingDateTime
        {
            get => this.reportingDateTime;
            set => SetProperty(ref this.reportingDateTime, value);
        }
        public string FieldForceEmailAddress
        {
            get => this.fieldForceEmailAddress;
            set => SetProperty(ref this.fieldForceEmailAddress, value);
        }

        #endregion Property

        #region Command
        public ICommand SyncNowCommand
        {
            get
            {
                // Created on the first read and then reused, so bindings that read the property
                // again get the same command instance.
                return this.syncNowCommand ?? (this.syncNowCommand = new Command(() => this.SyncNowAction()));
            }
        }

        #endregion Command

        #region Contractor
        public AnalyticTradeOrderViewModel(
            INavigationService navigationService
            , IAnalyticTradeOrderService tradeOrderService
            , ISessionService sessionService
            , IDialogService dialogService
            , IHttpClientService httpClientService
            , PageNavigationDetails pageNavDetails

            ) : base(navigationService)
        {
            _tradeOrderService = tradeOrderService;
            _sessionService = sessionService;
            _dialogService = dialogService;
            _httpClientService = httpClientService;
            _pageNavDetails = pageNavDetails;

            // A missing date becomes DateTime.MinValue here, but the load and sync steps test
            // SelectedDateTime directly rather than this property.
            ReportingDateTime = _pageNavDetails.SelectedDateTime ?? DateTime.MinValue;
            FieldForceEmailAddress = _pageNavDetails.FieldForceEmail;
        }
        #endregion Contractor

        #region Initialize 
        public override async Task InitializeAsync()
        {
            // The title is set after the load returns, whether it filled the collection, returned
            // early or showed an error dialog.
            await this.InitializeCollectionAsync();
            this.Title = "Product Order";
        }

        private async Task InitializeCollectionAsync()
        {
            var request = new GetTradeOrderRequest
            {
                FieldForceEmailAddress = _pageNavDetails.FieldForceEmail,
                LevelCode = _pageNavDetails.LevelCode,
            };
            try
            {
                // Without a selected date there is nothing to query, so the collection keeps
                // whatever it already held.
                if (!_pageNavDetails.SelectedDateTime.HasValue)
                {
                    return;
                }

                var tradeOrders = await _tradeOrderService.GetAnalyticTradeOrderReportAsync(request.FieldForceEmailAddress, _pageNavDetails.SelectedDateTime.Value);

                // A null or empty result leaves the existing collection untouched rather than
                // clearing it.
                if (tradeOrders == null || !tradeOrders.Any())
                {
                    return;
                }
                this.InitializeCollection(tradeOrders);
            }
            catch (Exception e)
            {
                // Any failure from the service is reported in a dialog instead of propagating, so
                // InitializeAsync still completes and sets the title.
                await this._dialogService.ShowError("Unable to load Product Orders", "Error", "Ok");
            }
        }

        #endregion Initialize

        #region Methode       
        /// <summary>
        /// Does nothing when the page was opened
        /// without a date.
        /// </summary>
        private void SyncNowAction()
        {
            if (!_pageNavDetails.SelectedDateTime.HasValue)
            {
                return;
            }
            // Uses the email and date from the navigation details, not the bound properties, so
            // changing those properties does not change what is synced.
            SyncAppService.Instance.TradeProductOrderReportByDaySyncUp(_pageNavDetails.FieldForceEmail,  _pageNavDetails.SelectedDateTime.Value);
        }

        #endregion Methode

    }

}
