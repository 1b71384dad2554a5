/*
 * Loads the detail rows behind one doctor summary entry into a groupable collection for display.
 * The query object given to the constructor is passed unchanged to DoctorSummaryServices.
 * EmptyCollectionText changes from a loading message to a no-items message once the fetch returns.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Requests;
using DorreRio.Services;

namespace DorreRio.ViewModels.Analytics
{
    public class DoctorSummaryDetailViewModel : BaseViewModel
    {
        #region Field  

        /// <summary>
        /// Starts as a loading message, so the view has text to show before the fetch finishes.
        /// </summary>
        private string emptyCollectionText = "Loading...";

        #endregion Field
        #region Service
        private readonly DoctorSummaryDetailQuery _doctorSummaryItemDetail;
        private readonly DoctorSummaryServices _doctorSummaryServices;
        private readonly ISessionService _sessionService;

        #endregion Service

        #region Property
        public string EmptyCollectionText
        {
            get => emptyCollectionText;
            set => SetProperty(ref emptyCollectionText, value);
        }

        public GroupableObservableCollection<DoctorSummaryDetailsDto> DetailCollection { get; } = new GroupableObservableCollection<DoctorSummaryDetailsDto>();
        #endregion Property

        #region Contractor
        public DoctorSummaryDetailViewModel(DoctorSummaryDetailQuery doctorSummaryItemDetail
            , DoctorSummaryServices doctorSummaryServices
            , INavigationService navigationService,
            ISessionService sessionService) : base(navigationService)
        {
            _doctorSummaryItemDetail = doctorSummaryItemDetail;
            _doctorSummaryServices = doctorSummaryServices;
            _sessionService = sessionService;

            // Takes the doctor term from the session's naming scheme, fixed when the view model is
            // built.
            Title = $"{_sessionService.NamingScheme.Doctor} Summary Details";
        }
        #endregion Contractor

        #region Initialize
        public override async Task InitializeAsync()
        {
            await this.InitializeDoctorSummaryDetailCollection().ConfigureAwait(false);
        }
        #endregion Initialize
        #region Method
        private async Task InitializeDoctorSummaryDetailCollection()
        {
            var detailCollection = await _doctorSummaryServices.GetDoctorSummaryDetails(_doctorSummaryItemDetail).ConfigureAwait(true);
            // Changed before the result is checked, so it switches whether or not any rows arrive.
            EmptyCollectionText = "No items Available";
            // A null or empty result leaves DetailCollection unchanged.
            if (detailCollection == null || !detailCollection.Any())
            {
                return;
            }
            DetailCollection.Reset(detailCollection);
        }
        #endregion Method
    }
}
