/*
 * Moves data between the local database and a REST backend in both directions through a single
 * lazily created instance. Upload methods read records newer than a stored sync time, map them
 * with AutoMapper to request objects and post them. Download methods post a SyncReq describing the
 * user and the last sync time, then write the reply locally. Sync times live in two places: per
 * ReqType through SynchronizationServiceDateTimeService (SyncUp, SyncService, SyncServiceSingle),
 * and per column-name string through ISynchronizationDetailRepository (SyncUpAsync), and they
 * advance only after a successful post. StartSynchronizing drives everything from a one-minute
 * loop, with a heavier group that runs at most every ten minutes and is gated by Configuration
 * flags.
 */
using System;
using Xamarin.Essentials;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Autofac;
using AutoMapper;
using LanriZa.HttpClient;
using Microsoft.AppCenter.Crashes;
using DorreRio.Bootstrap;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Entities.Schedule.Temp;
using DorreRio.Helpers;
using DorreRio.Json;
using DorreRio.Models;
using DorreRio.Models.Requests;
using DorreRio.Models.Requests.Trade;
using DorreRio.Models.Response;
using DorreRio.Extensions;
using System.Collections;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Entities.Schedule;

namespace DorreRio.Services
{
    internal class SyncAppService
    {
        /// <summary>
        /// Shared by SyncPdfs and SyncVideos to download media files after their rows are stored,
        /// and by the sync loop to upload files when Wi-Fi is connected.
        /// </summary>
        private readonly FileManager fileManger;

        #region Singleton

        /// <summary>
        /// Set on the first read of Instance. The constructor is private, so Instance is the only
        /// way to get an object.
        /// </summary>
        private static SyncAppService instance = null;

        /// <summary>
        /// Building the instance resolves several services from AppContainer, so this property must
        /// not be read before the container can supply them.
        /// </summary>
        public static SyncAppService Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SyncAppService();
                }
                return instance;
            }
        }

        #endregion Singleton

        #region Fields

        /// <summary>
        /// Supplies CurrentUser (email address and level code) for every SyncReq and query, and the
        /// Configuration flags that gate the sync loop.
        /// </summary>
        private readonly ISessionService _sessionService;
        private readonly IMapper _mapper;
        /// <summary>
        /// Keyed by ReqType: GetSyncTime gives the lower bound for uploads and downloads,
        /// UpdateSyncTime advances it after success, and GetAppStatus decides whether a download
        /// asks for "New" or "Update".
        /// </summary>
        private readonly SynchronizationServiceDateTimeService _syncInfoServices;
        /// <summary>
        /// Gives the calculated current time used for schedule cleanup and for the loop's
        /// ten-minute gate, and is asked to SyncServerTime once per heavy pass.
        /// </summary>
        private readonly AppTimeManagementService _timeManagementService;
        /// <summary>
        /// Keyed by a column-name string instead of a ReqType; only SyncUpAsync reads and writes
        /// it. Two methods that pass the same name share one timestamp.
        /// </summary>
        private readonly ISynchronizationDetailRepository _syncDetailRepo;

        // Sync start up
        private const int UPDATEINTERVAL = 10;
        /// <summary>
        /// Loop condition of StartSynchronizing and guard against starting a second loop;
        /// StopSynchronizing clears it.
        /// </summary>
        private bool isSynchronizing;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first connected pass of the loop always runs the
        /// heavy block.
        /// </summary>
        private DateTime nextUpdate;

        #endregion Fields

        /// <summary>
        /// All dependencies are resolved once here and kept for the life of the single instance;
        /// repositories used by individual methods are resolved on each call instead.
        /// </summary>
        private SyncAppService()
        {
            fileManger = new FileManager();

            _sessionService = AppContainer.Resolve<ISessionService>();
            _timeManagementService = AppContainer.Resolve<AppTimeManagementService>();
            _mapper = AppContainer.Resolve<IMapper>();
            _syncInfoServices = AppContainer.Resolve<SynchronizationServiceDateTimeService>();
            _syncDetailRepo = AppContainer.Resolve<ISynchronizationDetailRepository>();
        }

        #region Synchronization Methods

        #region Schedule Sync

        /// <summary>
        /// Uploads pending schedule changes first, then downloads, so the download request is sent
        /// only after the upload attempt finishes.
        /// </summary>
        public async Task SyncScheduleAsync(bool forceSync = false)
        {
            await SyncUpScheduleAsync();

            var repo = AppContainer.Resolve<IScheduleRepository>();
            var authenticationRepository = AppContainer.Resolve<IAuthenticationRepository>();

            // The schedule reply is one object, so the single-object path is used. Its locked days
            // go both to the authentication repository under the current user's email and into the
            // in-memory Configuration, and its schedule list is mapped and upserted.
            await SyncServiceSingle<ScheduleResponse, ScheduleEntity>(ReqType.Schedule, forceSync, async response => {
                // do whatever you need to do here with response

                await authenticationRepository.UpdateScheduleLockedDaysAsync(response.ScheduleLockedDays, _sessionService.CurrentUser.EmailAddress).ConfigureAwait(true);
                _sessionService.Configuration.ScheduleLockedDays = response.ScheduleLockedDays;

                var temp = _mapper.Map<IEnumerable<ScheduleEntity>>(response.Schedules);
                await DBServices.Instance.InsertUpdateAsync(temp).ConfigureAwait(false);

                // Cleanup
                repo.DeleteOldDataAsync(TimeSpan.FromDays(61), _timeManagementService.GetCalculatedDateTime());
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends login logs created after the last LoginLog sync time and removes them locally once
        /// the server accepted them.
        /// </summary>
        public async Task SyncLoginLogAsync()
        {
            var syncTime = await _syncInfoServices.GetSyncTime(ReqType.LoginLog).ConfigureAwait(false);
            var dt = syncTime;
            var repo = AppContainer.Resolve<ILoginLogRepository>();
            var loginLogEntities = await repo.GetAllWithChildrenAsync(log => log.CreatedAt > dt).ConfigureAwait(false);

            // With nothing new the method returns before posting, so the sync time stays where it
            // was.
            if (!loginLogEntities.Any()) return;
            var temp = _mapper.Map<IEnumerable<LoginLogRequest>>(loginLogEntities);

            // Returning if SyncUp failed
            if (!await SyncUp(ReqType.LoginLog, temp.ToList()).ConfigureAwait(false)) return;
            // Reached only when SyncUp returned true, which means the post succeeded and the sync
            // time was advanced; the same records will not be selected again.
            await repo.DeleteAsync(loginLogEntities);
        }

        /// <summary>
        /// Runs only the upload direction for quiz results.
        /// </summary>
        public async Task SyncQuiz(bool forceSync = false)
        {
            await SyncQuizUp().ConfigureAwait(true);
        }

        /// <summary>
        /// Posts quiz results stored since the QuizSyncUp sync time; null or empty results end the
        /// call without a request.
        /// </summary>
        public async Task SyncQuizUp()
        {
            var syncTime = await _syncInfoServices.GetSyncTime(ReqType.QuizSyncUp).ConfigureAwait(false);
            var quizRepo = AppContainer.Resolve<IQuizRepository>();
            var quizResults = await quizRepo.GetByDateTimeAsync(syncTime).ConfigureAwait(false);
            if (quizResults == null || !quizResults.Any()) return;
            var temp = _mapper.Map<IEnumerable<QuizSyncUpRequest>>(quizResults);
            await SyncUp(ReqType.QuizSyncUp, temp.ToList()).ConfigureAwait(false);
        }

        /// <summary>
        /// Same select, map and post pattern as quiz upload, using the ScheduleUp sync time;
        /// nothing is deleted locally after success.
        /// </summary>
        public async Task SyncUpScheduleAsync()
        {
            var syncTime = await _syncInfoServices.GetSyncTime(ReqType.ScheduleUp).ConfigureAwait(false);
            var scheduleRepo = AppContainer.Resolve<IScheduleRepository>();
            var schedules = await scheduleRepo.GetByDateTimeAsync(syncTime).ConfigureAwait(false);
            if (schedules == null || !schedules.Any()) return;
            var temp = _mapper.Map<IEnumerable<ScheduleRequest>>(schedules);
            await SyncUp(ReqType.ScheduleUp, temp.ToList()).ConfigureAwait(false);
        }

        #endregion Schedule sync

        #region Contact Point sync

        /// <summary>
        /// Contact points are only downloaded.
        /// </summary>
        public async Task SyncContactPointAsync(bool forceSync = false)
        {
            await ContactPointSyncDownAsync(forceSync).ConfigureAwait(false);
        }

        /// <summary>
        /// Each non-empty list reply is mapped to entities and upserted; with forceSync the table
        /// is cleared first by SyncService.
        /// </summary>
        public async Task ContactPointSyncDownAsync(bool forceSync = false)
        {
            await SyncService<ContactPointResponse, ContactPointEntity>(ReqType.ContactPointSyncDown, forceSync, async(d) => {

                var temp = _mapper.Map<IEnumerable<ContactPointEntity>>(d);
                await DBServices.Instance.InsertUpdateAsync(temp).ConfigureAwait(false);

            }).ConfigureAwait(false);
        }

        #endregion Contact Point sync

        #region Schedule Doctor sync

        /// <summary>
        /// Schedule-doctor data is only uploaded.
        /// </summary>
        public async Task SyncScheduleDoctorAsync(bool forceSync = false)
        {
            await ScheduleDoctorSyncUpAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Uses the column-name path under "ScheduleDoctorSyncUp". A null last time means nothing
        /// was sent yet, so DateTime.MinValue selects every stored record on the first run.
        /// </summary>
        public async Task ScheduleDoctorSyncUpAsync()
        {
            var repo = AppContainer.Resolve<IScheduleDoctorRepository>();
            bool isFullySynced = await SyncUpAsync<ScheduleDoctorRequest>("doctorschedule/save_doctors_schedule", "ScheduleDoctorSyncUp", async lastUpdatedAt =>
                    {
                        var doctors = await repo.GetByDate(lastUpdatedAt ?? DateTime.MinValue);
                        return _mapper.Map<ScheduleDoctorRequest>(doctors);
                    }, false)
                        .ConfigureAwait(false);

            // SyncUpAsync also returns true when there was nothing to send, so
            // RemoveDeletedItemAsync runs both after a successful post and after an empty payload,
            // but never after a failed post or an exception.
            if (isFullySynced is true)
            {
                repo.RemoveDeletedItemAsync();
            }
        }

        #endregion Schedule Doctor sync updated

        #region Dashboard Analytic download

        /// <summary>
        /// Download only; each non-empty reply is mapped and upserted.
        /// </summary>
        public async Task SyncDashboardAnalytic(bool forceSync = false)
        {
            await SyncService<DashboardAnalyticResponse, DashboardAnalyticEntity>(ReqType.DashboardAnalytic, forceSync, async(dashboardAnalyticResponse) => {

                var temp = _mapper.Map<IEnumerable<DashboardAnalyticEntity>>(dashboardAnalyticResponse);
                await DBServices.Instance.InsertUpdateAsync(temp).ConfigureAwait(false);

            }).ConfigureAwait(false);
        }

        #endregion Dashboard Analytic download

        #region AppNotification Sync

        /// <summary>
        /// Uploads seen notifications before downloading new ones.
        /// </summary>
        public async Task SyncAppNotificationAsync(bool forceSync = false)
        {
            await AppNotificationSyncUpAsync().ConfigureAwait(false);
            await AppNotificationSyncDownAsync(forceSync).ConfigureAwait(false);
        }

        /// <summary>
        /// Runs only for a non-empty reply: new notifications are added or replaced, then
        /// RemoveOldDataAsync is given a ten-day span.
        /// </summary>
        public async Task AppNotificationSyncDownAsync(bool forceSync = false)
        {
            await SyncService<AppNotificationResponse, AppNotificationEntity>(ReqType.AppNotification, forceSync, async (notification) => {

                var repo = AppContainer.Resolve<IAppNotificationRepository>();
                var temp = _mapper.Map<IEnumerable<AppNotificationEntity>>(notification);
                await repo.AddOrReplace(temp).ConfigureAwait(false);
                await repo.RemoveOldDataAsync(TimeSpan.FromDays(10));

            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Posts popups marked seen since the AppNotificationSyncUp sync time; nothing is removed
        /// locally afterwards.
        /// </summary>
        public async Task AppNotificationSyncUpAsync()
        {
            var repo = AppContainer.Resolve<IAppNotificationRepository>();
            var syncTime = await _syncInfoServices.GetSyncTime(ReqType.AppNotificationSyncUp).ConfigureAwait(false);
            var notifyEntities = await repo.GetSeenPopupsAsync(syncTime).ConfigureAwait(false);
            if (notifyEntities == null || !notifyEntities.Any()) return;
            var temp = _mapper.Map<IEnumerable<SaveAppNotificationRequest>>(notifyEntities);
            await SyncUp(ReqType.AppNotificationSyncUp, temp.ToList()).ConfigureAwait(false);
        }

        #endregion AppNotification Sync

        #region Resources PDF sync

        /// <summary>
        /// File download starts only after the new rows are written. Because the callback is
        /// awaited inside SyncService, a failing download lands in its catch and the PdfMedia sync
        /// time is not advanced, so the same rows are requested again next time.
        /// </summary>
        public async Task SyncPdfs(bool forceSync = false)
        {
            await SyncService<PdfMediaResponse, PdfMediaEntity>(ReqType.PdfMedia, forceSync, async (pdfMediaResponse) => {

                var repo = AppContainer.Resolve<IPdfMediaRepository>();
                var newpdfEntities = _mapper.Map<IEnumerable<PdfMediaEntity>>(pdfMediaResponse);
                await DBServices.Instance.InsertUpdateAsync(newpdfEntities).ConfigureAwait(false);

                await fileManger.DownloadPDFFiles().ConfigureAwait(false);

            }).ConfigureAwait(false);
        }

        #endregion Resources PDF sync

        #region Product Sale sync

        /// <summary>
        /// The raw response list goes to ProductSaleServices.AddOrUpdate with no mapping in this
        /// class.
        /// </summary>
        public async Task SyncProductSale(bool forceSync = false)
        {
            await SyncService<ProductSaleResponse, ProductSaleEntity>(ReqType.ProductSale, forceSync, async(productSaleResponse) => {

                var service = new ProductSaleServices();
                await service.AddOrUpdate(productSaleResponse).ConfigureAwait(false);

            }).ConfigureAwait(false);
        }

        #endregion Product Sale sync

        #region TopSaleBrand sync

        /// <summary>
        /// Download only; mapped rows are added or replaced through the repository instead of
        /// DBServices.
        /// </summary>
        public async Task SyncTopBrandCustomerSale(bool forceSync = false)
        {
            await SyncService<TopBrandCustomerSaleResponse, TopBrandCustomerSaleEntity>(ReqType.TopBrandCustomerSale, forceSync, async (sales) => {

                var repo = AppContainer.Resolve<ITopBrandCustomerSaleRepository>();
                var temp = _mapper.Map<IEnumerable<TopBrandCustomerSaleEntity>>(sales);
                await repo.AddOrReplace(temp).ConfigureAwait(false);

            }).ConfigureAwait(false);
        }

        #endregion TopSaleBrand sync

        #region DoctorManagement sync

        /// <summary>
        /// Does nothing unless doctor management is enabled in the session configuration.
        /// </summary>
        public async Task SyncDoctorManagement(bool forceSync = false)
        {
            if (!_sessionService.Configuration.IsDoctorManagementEnabled)
                return;

            // The reply is a single object, mapped to one entity and written together with its
            // children.
            await SyncServiceSingle<DoctorManagementResponse, DoctorManagementEntity>(ReqType.DoctorManagement, forceSync, async (DoctorManagementResponse managementData) => {

                var repo = AppContainer.Resolve<IDoctorManagementRepository>();

                DoctorManagementEntity entity = _mapper.Map<DoctorManagementEntity>(managementData);

                // Looks up an existing row by the reply's email address. When one exists its
                // DoctorManagementId is copied onto the new entity, so the replace targets that
                // row; otherwise the mapped entity is written as it is.
                var existingEntity = (await repo.GetWhereAsync(d => d.EmailAddress == managementData.EmailAddress)).FirstOrDefault();

                if (existingEntity != null)
                {
                    entity.DoctorManagementId = existingEntity.DoctorManagementId;
                    await repo.AddOrReplaceWithChildrenAsync(entity, true);
                }
                else
                {
                    await repo.AddOrReplaceWithChildrenAsync(entity, true).ConfigureAwait(false);
                }

            }).ConfigureAwait(false);
        }

        #endregion

        #region DoctorAddition sync

        /// <summary>
        /// Gated by the same doctor-management flag. Local additions are uploaded before the server
        /// list is downloaded and written with children.
        /// </summary>
        public async Task SyncDoctorAddition(bool forceSync = false)
        {
            if (!_sessionService.Configuration.IsDoctorManagementEnabled)
                return;

            await SyncDoctorAdditionUp();

            await SyncService<DoctorAdditionResponse, DoctorAdditionEntity>(ReqType.DoctorAddition, forceSync, async (doctorResponse) => {

                var doctorRepo = AppContainer.Resolve<IDoctorAdditionRepository>();
                var doctorList = _mapper.Map<IEnumerable<DoctorAdditionEntity>>(doctorResponse);

                await doctorRepo.AddOrReplaceWithChildrenAsync(doctorList, true).ConfigureAwait(false);

            }).ConfigureAwait(false);
        }

        /// <summary>
        /// There is no empty check here: an empty mapped list reaches SyncUp, which posts nothing
        /// and returns false, leaving the sync time unchanged.
        /// </summary>
        public async Task SyncDoctorAdditionUp()
        {
            var syncTime = await _syncInfoServices.GetSyncTime(ReqType.DoctorAdditionSyncUp).ConfigureAwait(false);
            var doctorAdditionList = await AppContainer.Resolve<IDoctorAdditionRepository>().GetByDate(syncTime);
            var results = _mapper.Map<IEnumerable<DoctorAdditionRequest>>(doctorAdditionList);

            await SyncUp(ReqType.DoctorAdditionSyncUp, results.ToList()).ConfigureAwait(false);
        }

        #endregion DoctorAddition sync

        #region videos 

        /// <summary>
        /// Video serves as both the response and the entity type, so rows are stored without
        /// mapping, and video files are downloaded only after they are written.
        /// </summary>
        public async Task SyncVideos(bool forceSync = false)
        {
            await SyncService<Video, Video>(ReqType.VideoMedia, forceSync, async(x) => {

                await DBServices.Instance.InsertUpdateAsync(x).ConfigureAwait(false);

                await fileManger.DownloadVideoFiles().ConfigureAwait(false);

            }).ConfigureAwait(false);
        }

        #endregion

        #region GeoLocation Sync

        /// <summary>
        /// Reads locations stored since the GeoLocation sync time through GeoLocationServicesOld
        /// and deletes them locally once SyncUp reports success.
        /// </summary>
        [Obsolete]
        public async Task SyncGeoLocationAsync()
        {
            var syncTime = await _syncInfoServices.GetSyncTime(ReqType.GeoLocation).ConfigureAwait(false);
            var geoSer = new GeoLocationServicesOld();
            var locs = await geoSer.GetGeoLocationsAsync(syncTime).ConfigureAwait(false);
            var res = await SyncUp(ReqType.GeoLocation, locs).ConfigureAwait(false);
            // The same list that was posted is deleted, so locations stored after the read stay
            // for the next run.
            if (res) geoSer.DeleteLocations(locs);
        }

        #endregion GeoLocation Sync

        #region Syncing Bandwidth consumption

        /// <summary>
        /// Bandwidth records newer than the sync time are posted and deleted locally on success;
        /// null or empty results return early.
        /// </summary>
        public async Task SyncBandwidthAsync()
        {
            var syncTime = await _syncInfoServices.GetSyncTime(ReqType.BandwidthConsumption).ConfigureAwait(false);
            var repo = AppContainer.Resolve<IBandwidthConsumptionRepository>();
            var entities = await repo.GetAsync(syncTime).ConfigureAwait(false);
            if (entities == null || !entities.Any()) return;
            var temp = _mapper.Map<IEnumerable<BandwidthConsumptionSyncUpRequest>>(entities);
            var res = await SyncUp(ReqType.BandwidthConsumption, temp.ToList()).ConfigureAwait(false);
            if (res) repo.DeleteAsync(entities);
        }

        #endregion SyncBandWidth

        #region Navigation Data

        /// <summary>
        /// Navigation data since the sync time is posted as returned by NavigationDataServices and
        /// removed through the same service when SyncUp returns true.
        /// </summary>
        public async Task SyncNavDataAsync()
        {
            var navServ = AppContainer.Resolve<NavigationDataServices>();
            var syncTime = await _syncInfoServices.GetSyncTime(ReqType.NavigationDataSyncUp).ConfigureAwait(false);
            var navData = await navServ.GetNavDataAsync(syncTime).ConfigureAwait(false);
            var res = await SyncUp(ReqType.NavigationDataSyncUp, navData).ConfigureAwait(false);
            if (res) navServ.DeleteAsync(navData);
        }

        #endregion Sync Navigation Data

        #region Sync Call Report for day

        /// <summary>
        /// Uploads the current user's call reports for one day to the ReportedDoctorSyncUp endpoint.
        /// It leaves that type's sync time alone, so SyncSamplingsAsync still sends other days'
        /// unsent reports.
        /// </summary>
        public async Task SyncCallReportForDayAsync(DateTime dateTime)
        {
            // Only reports of the current session user for the given day are selected; an empty
            // result sends nothing.
            var result = await AppContainer.Resolve<IDoctorCallReportRepository>().GetCallReportForDayAsync(dateTime, _sessionService.CurrentUser.EmailAddress).ConfigureAwait(false);
            if (result == null || !result.Any())
                return;
            var temp = _mapper.Map<IEnumerable<SaveDoctorCallReportRequest>>(result);
            // Posts directly with RestClient instead of SyncUp, so the post's result is not used
            // and any exception goes to the caller instead of to Crashes.
            await new RestClient().PostAsync(temp.ToList(), ReqType.ReportedDoctorSyncUp.GetAttribute<ApiAttribute>().Api).ConfigureAwait(false);
        }

        #endregion Sync Call Report for day

        #region Syncing Sampling Reports

        /// <summary>
        /// syncs sampling reports and delete if success
        /// </summary>
        /// <returns></returns>
        public async Task SyncSamplingsAsync(bool forceSync = false)
        {
            // A forced sync keeps DateTime.MinValue and so selects every stored report of the
            // current user, not only those after the last sync.
            var syncTime = DateTime.MinValue;

            if (!forceSync)
                syncTime = await _syncInfoServices.GetSyncTime(ReqType.ReportedDoctorSyncUp).ConfigureAwait(false);

            var samServ = new DoctorCallReportService();

            var result = await AppContainer.Resolve<IDoctorCallReportRepository>().GetReportedDoctorByDateAsync(syncTime, _sessionService.CurrentUser.EmailAddress).ConfigureAwait(false);
            if (result == null || !result.Any())
                return;
            var temp = _mapper.Map<IEnumerable<SaveDoctorCallReportRequest>>(result);
            bool res = await SyncUp(ReqType.ReportedDoctorSyncUp, temp.ToList()).ConfigureAwait(false);
            // Old-data cleanup with the value 35 runs only after a successful post; a forced post
            // that succeeds also advances the ReportedDoctorSyncUp sync time.
            if (res) samServ.DeleteOldDataAsync(35);
        }

        #endregion Syncing Sampling Reports

        #region Sync 'Chemist' Exception

        /// <summary>
        /// forceSync widens the selection to every stored chemist exception by starting from
        /// DateTime.MinValue.
        /// </summary>
        public async Task SyncChemistExceptionUpAsync(bool forceSync = false)
        {
            var reqType = ReqType.ChemistExceptionSyncUp;
            var syncTime = DateTime.MinValue;

            if (!forceSync)
                syncTime = await _syncInfoServices.GetSyncTime(reqType).ConfigureAwait(false);

            var repo = AppContainer.Resolve<IChemistExceptionRepository>();

            var result = await repo.GetByDateAsync(syncTime);
            // An empty result returns before mapping, so no request is made and the sync time is
            // kept.
            if (!result.Any())
                return;
            
            var temp = _mapper.Map<IEnumerable<ChemistExceptionRequest>>(result);
            await SyncUp(reqType, temp.ToList()).ConfigureAwait(false);
        }

        #endregion Sync 'Chemist' Exception

        #region Sync Chemist Exception Down

        /// <summary>
        /// Download only; mapped rows are upserted, and with forceSync the table is cleared first.
        /// </summary>
        public async Task SyncChemistExceptionDownAsync(bool forceSync = false)
        {
            await SyncService<ChemistExceptionResponse, ChemistExceptionEntity>(ReqType.ChemistException, forceSync, async (c) => {

                var temp = _mapper.Map<IEnumerable<ChemistExceptionEntity>>(c);
                await DBServices.Instance.InsertUpdateAsync(temp).ConfigureAwait(false);

            }).ConfigureAwait(false);
        }

        #endregion Sync Chemist Down

        #region Sync Chemist Exception

        /// <summary>
        /// Uploads pending chemist exceptions before downloading the server's list, each with false
        /// as its forceSync value.
        /// </summary>
        public async Task SyncChemistExceptionAsync(bool forceSync = false)
        {
            await SyncChemistExceptionUpAsync(false);
            await SyncChemistExceptionDownAsync(false);
        }
        #endregion

        #region Sync FMCG Up

        /// <summary>
        /// Same pattern as the chemist exception upload, keyed by FMCGSyncUp; forceSync resends
        /// every stored record.
        /// </summary>
        public async Task SyncFMCGUpAsync(bool forceSync = false)
        {
            var reqType = ReqType.FMCGSyncUp;
            var syncTime = DateTime.MinValue;

            if (!forceSync)
                syncTime = await _syncInfoServices.GetSyncTime(reqType).ConfigureAwait(false);

            var repo = AppContainer.Resolve<IFMCGRepository>();

            var result = await repo.GetByDateAsync(syncTime);
            if (!result.Any())
                return;

            var temp = _mapper.Map<IEnumerable<FMCGRequest>>(result);
            await SyncUp(reqType, temp.ToList()).ConfigureAwait(false);
        }

        #endregion Up  FMCG 

        #region Sync FMCG Down

        /// <summary>
        /// Download only; mapped rows are upserted, and with forceSync the table is cleared first.
        /// </summary>
        public async Task SyncFMCGDownAsync(bool forceSync = false)
        {
            await SyncService<FMCGResponse, FMCGEntity>(ReqType.FMCG, forceSync, async (d) => {

                var temp = _mapper.Map<IEnumerable<FMCGEntity>>(d);
                await DBServices.Instance.InsertUpdateAsync(temp).ConfigureAwait(false);

            }).ConfigureAwait(false);
        }

        #endregion Down FMCG

        #region Sync FMCG

        /// <summary>
        /// Passes forceSync to both directions, upload first.
        /// </summary>
        public async Task SyncFMCGAsync(bool forceSync = false)
        {
            await SyncFMCGUpAsync(forceSync).ConfigureAwait(false);
            await SyncFMCGDownAsync(forceSync).ConfigureAwait(false);
        }

        #endregion Sync FMCG


        #region Sync Users

        /// <summary>
        /// User data sync is handled by UserServices; its result is passed through.
        /// </summary>
        public async Task<bool> SyncUsers(bool forceSync = false)
        {
            return await AppContainer.Resolve<UserServices>().SyncUserData(forceSync);
        }

        #endregion Sync Users

        #region Sync Trade

        /// <summary>
        /// By-day uploads call SyncUp with isNewApi set, and a success advances that ReqType's sync
        /// time like a regular upload would.
        /// </summary>
        public async Task TradeStockReportByDaySyncUp(string email, DateTime dateTime)
        {
            var result = await AppContainer.Resolve<ITradeStockReportService>().GetAllTradeSTockReportsByDateAsync(email, dateTime).ConfigureAwait(false);
            await SyncUp(ReqType.TradeProductStockReportSyncUp, result.ToList(), true).ConfigureAwait(false);
        }

        /// <summary>
        /// An empty result makes SyncUp return false without a request.
        /// </summary>
        public async Task TradeVisitReportByDaySyncUp(string email, DateTime dateTime)
        {
            var result = await AppContainer.Resolve<ITradeCustomerCallReportService>().GetSaveTradeCustomerCallReportByDateRequest(email, dateTime).ConfigureAwait(false);
            await SyncUp(ReqType.CustomerCallReportSyncUp, result.ToList(), true).ConfigureAwait(false);
        }

        /// <summary>
        /// Only this by-day upload checks for a null result before calling ToList.
        /// </summary>
        public async Task TradeProductOrderReportByDaySyncUp(string email, DateTime dateTime)
        {
            var result = await AppContainer.Resolve<ITradeOrderService>().GetSaveTradeOrderReportByDateRequest(email, dateTime).ConfigureAwait(false);
            if (result == null) return;
            await SyncUp(ReqType.TradeProductOrderReportSyncUp, result.ToList(), true).ConfigureAwait(false);
        }

        /// <summary>
        /// Ignores the stored time and resends every visit report from DateTime.MinValue. It shares
        /// the "TradeCustomerCallReportUp" column with TradeVisitReportSyncUp, so a success moves
        /// that shared timestamp to now.
        /// </summary>
        public async Task TradeVisitAllReportSyncUp()
        {
            var timeColumnName = "TradeCustomerCallReportUp";
            await SyncUpAsync<IEnumerable<SaveCustomerCallReportRequest>>("trade/customercallreport", timeColumnName, async lastUpdatedAt =>
                    {
                        return await AppContainer.Resolve<ITradeCustomerCallReportService>().GetSaveTradeCustomerCallReportRequest(DateTime.MinValue).ConfigureAwait(false);
                    }, false)
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Incremental version: only reports after the stored "TradeCustomerCallReportUp" time are
        /// sent, and on the first run that time is null.
        /// </summary>
        public async Task TradeVisitReportSyncUp()
        {
            var timeColumnName = "TradeCustomerCallReportUp";
            await SyncUpAsync<IEnumerable<SaveCustomerCallReportRequest>>("trade/customercallreport", timeColumnName, async lastUpdatedAt =>
            {
                return await AppContainer.Resolve<ITradeCustomerCallReportService>().GetSaveTradeCustomerCallReportRequest(lastUpdatedAt).ConfigureAwait(false);
            }, false).ConfigureAwait(false);
        }

        /// <summary>
        /// Each trade upload below follows one pattern: a column name, an endpoint path, and a
        /// callback that builds the payload from the stored time; the payload is posted and the
        /// column is stamped on success.
        /// </summary>
        public async Task TradeStockReportSyncUp()
        {
            var timeColumnName = "TradeStockReportUp";
            await SyncUpAsync<IEnumerable<SaveStockReportRequest>>("trade/stockreport", timeColumnName, async lastUpdatedAt =>
            {
                return await AppContainer.Resolve<ITradeStockReportService>().GetSaveTradeStockReportRequest(lastUpdatedAt).ConfigureAwait(false);
            }, false).ConfigureAwait(false);
        }

        /// <summary>
        /// Endpoint "trade/tposm" with its own "TradeTPOSMReportUp" column.
        /// </summary>
        public async Task TradeTPOSMReportSyncUp()
        {
            string timeColumnName = "TradeTPOSMReportUp";
            await SyncUpAsync<IEnumerable<SaveTradeTPOSMCutomerReportRequest>>("trade/tposm", timeColumnName, 
                async lastUpdatedAt =>
                {
                    return await AppContainer.Resolve<ITradeTPOSMReportService>().GetSaveTradeTPOSMCustomerReportRequest(lastUpdatedAt).ConfigureAwait(false);
                }, false).ConfigureAwait(false);
        }

        /// <summary>
        /// Endpoint "trade/pposm" with its own "TradePPOSMReportUp" column.
        /// </summary>
        public async Task TradePPOSMReportSyncUp()
        {
            var timeColumnName = "TradePPOSMReportUp";
            await SyncUpAsync<IEnumerable<SavePPOSMRequest>>("trade/pposm", timeColumnName, async lastUpdatedAt =>
            {
                return await AppContainer.Resolve<ITradePPOSMCustomerService>().GetAllPPOSMCustomerAsync(lastUpdatedAt).ConfigureAwait(false);
            }, false).ConfigureAwait(false);
        }

        /// <summary>
        /// Endpoint "trade/competitorreport" with its own "TradeCompetitorReportUp" column.
        /// </summary>
        public async Task TradeCompetitorReportSyncUp()
        {
            var timeColumnName = "TradeCompetitorReportUp";
            await SyncUpAsync<IEnumerable<SaveTradeCompetitorReportRequest>>("trade/competitorreport", timeColumnName, async lastUpdatedAt =>
                    {
                        return await AppContainer.Resolve<ITradeCompetitorService>().GetSaveTradeCompetitorAsyncRequest(lastUpdatedAt).ConfigureAwait(false);
                    }, false)
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Endpoint "trade/order" with its own "TradeOrderReportUp" column.
        /// </summary>
        public async Task TradeOrderReportSyncUp()
        {
            var timeColumnName = "TradeOrderReportUp";
            await SyncUpAsync<IEnumerable<SaveTradeOrderRequest>>("trade/order", timeColumnName, async lastUpdatedAt =>
                    {
                        return await AppContainer.Resolve<ITradeOrderService>().GetSaveTradeOrderReportRequest(lastUpdatedAt).ConfigureAwait(false);
                    }, false)
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// Endpoint "trade/customersurvey" with its own "TradeCustomerSurveyReportUp" column.
        /// </summary>
        public async Task TradeCustomerSurveyReportSyncUp()
        {
            var timeColumnName = "TradeCustomerSurveyReportUp";
            await SyncUpAsync<IEnumerable<SaveCustomerSurveyRequest>>("trade/customersurvey", timeColumnName, async lastUpdatedAt =>
                    {
                        return await AppContainer.Resolve<ITradeCustomerSurveyService>().GetAllTradeCustomerSurveyAsync(lastUpdatedAt).ConfigureAwait(false);
                    }, false)
                        .ConfigureAwait(false);
        }

        /// <summary>
        /// The only incremental trade upload in the loop that sets isNewApi to true.
        /// </summary>
        public async Task TradeCustomerCallReportInstitueSyncUp()
        {
            var timeColumnName = "TradeCustomerCallReportInstituteUp";
            await SyncUpAsync<IEnumerable<SaveCustomerCallReportInstituteRequest>>("institutecustomer", timeColumnName, async lastUpdatedAt =>
                 {
                     return await AppContainer.Resolve<ITradeCustomerCallReportInstituteService>().GetSaveTradeCustomerCallReportInstituteRequest(lastUpdatedAt).ConfigureAwait(false);
                 }, true).ConfigureAwait(false);
        }

        /// <summary>
        /// By-day institute upload through the ReqType path, keyed by
        /// CustomerCallReportInstituteSyncUp instead of the "TradeCustomerCallReportInstituteUp"
        /// column.
        /// </summary>
        public async Task CustomerCallReportInstituteByDaySyncUp(string email, DateTime dateTime)
        {
            var result = await Bootstrap.AppContainer.Resolve<ITradeCustomerCallReportInstituteService>().GetSaveTradeCustomerCallReportInstituteByDateRequest(email,dateTime).ConfigureAwait(false);
            await SyncUp(ReqType.CustomerCallReportInstituteSyncUp, result.ToList(), true).ConfigureAwait(false);
        }

        /// <summary>
        /// Resends every institute report from DateTime.MinValue. It shares its sync-time column
        /// with TradeCustomerCallReportInstitueSyncUp.
        /// </summary>
        public async Task CustomerCallReportInstituteAllReportSyncUp()
        {
            var timeColumnName = "TradeCustomerCallReportInstituteUp";
            await SyncUpAsync<IEnumerable<SaveCustomerCallReportInstituteRequest>>("institutecustomer", timeColumnName, async lastUpdatedAt =>
            {
                return await AppContainer.Resolve<ITradeCustomerCallReportInstituteService>().GetSaveTradeCustomerCallReportInstituteRequest(DateTime.MinValue).ConfigureAwait(false);
            }, true).ConfigureAwait(false);
        }
        #endregion Sync Trade

        #region Generic Sync Methods

        // Sync start up
        [Obsolete]
        public async Task StartSynchronizing()
        {
            // A second call while a loop is running returns at once.
            if (isSynchronizing)
            {
                return;
            }
            isSynchronizing = true;

            // The loop runs on the thread pool and is awaited, so the Task returned to the caller
            // completes only after StopSynchronizing ends the loop.
            await Task.Run(async () =>
            {
                while (isSynchronizing)
                {
                    // Without internet access a pass does nothing but wait a minute.
                    if (ConnectivityService.HasInternetAccess)
                    {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                        // These three syncs run on every connected pass without waiting, so one
                        // may still be running when the next pass starts it again.
                        if (_sessionService.Configuration.IsGeoLocationEnabled)
                        {
                            SyncGeoLocationAsync();
                        }
                        if (_sessionService.Configuration.IsNotificationEnabled)
                        {
                            SyncAppNotificationAsync();
                        }
                        SyncUsers();
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed

                        // Heavy block gate. A run at minute t sets nextUpdate to t+10; passes at
                        // t+1 through t+10 skip it because the test is strictly greater, and the
                        // next pass after that runs it again.
                        if (_timeManagementService.GetCalculatedDateTime() > nextUpdate)
                        {
                            // To Sync everytime when the app is start.
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                            SyncBandwidthAsync();
                            SyncSamplingsAsync();
                            SyncLoginLogAsync();
                            // The eight trade uploads are started together and awaited with
                            // WhenAll, so this pass waits for them before going on. Each catches
                            // its own errors in SyncUpAsync and returns false, which is discarded
                            // here.
                            if (_sessionService.Configuration.IsTradeEnabled)
                            {
                                var visit = TradeVisitReportSyncUp();
                                var stock = TradeStockReportSyncUp();
                                var tposm = TradeTPOSMReportSyncUp();
                                var ppoms = TradePPOSMReportSyncUp();
                                var compe = TradeCompetitorReportSyncUp();
                                var order = TradeOrderReportSyncUp();
                                var survey = TradeCustomerSurveyReportSyncUp();
                                var institute = TradeCustomerCallReportInstitueSyncUp();
                                
                                await Task.WhenAll(new[] { visit, stock, tposm, ppoms, compe,
                                    order, survey, institute }).ConfigureAwait(false);
                            }
                            SyncDashboardAnalytic();
                            SyncChemistExceptionAsync();
                            SyncFMCGAsync();

                            _timeManagementService.SyncServerTime();
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed

                            // Server Intencive Sync. Updating interval
                            if (_sessionService.Configuration.IsQuizEnabled)
                            {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                                SyncQuiz();
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                            }

                            // Contact points are nested under the schedule flag, so they download
                            // only when both flags are enabled.
                            if (_sessionService.Configuration.IsScheduleEnabled)
                            {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                                SyncScheduleAsync();
                                SyncScheduleDoctorAsync();
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                                if (_sessionService.Configuration.IsContactPointEnabled)
                                {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                                    SyncContactPointAsync();
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                                }
                            }

                            // The two doctor methods check this flag again on their own.
                            if (_sessionService.Configuration.IsDoctorManagementEnabled)
                            {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                                SyncDoctorManagement();
                                SyncDoctorAddition();
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                            }

                            // Either the brick-sale or the customer-sale flag starts the shared
                            // top brand customer download.
                            if (_sessionService.Configuration.IsTopBrickSaleEnabled || _sessionService.Configuration.IsTopCustomerSaleEnabled)
                            {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                                SyncTopBrandCustomerSale();
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                            }

                            if (_sessionService.Configuration.IsProductSaleEnabled)
                            {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                                SyncProductSale();
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                            }

                            if (_sessionService.Configuration.IsPdfEnabled)
                            {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                                SyncPdfs();
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                            }

                            if (_sessionService.Configuration.IsVideoEnabled)
                            {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                                SyncVideos();
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                            }

                            if (ConnectivityService.HasWifiConnected)
                            {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                                fileManger.UploadFiles();
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed

                                // this HasWifiConnected for upload file because it can takes more resources such as data
                            }

                            // The next heavy pass is timed from when these calls were started, not
                            // from when they finished.
                            nextUpdate = _timeManagementService.GetCalculatedDateTime().AddMinutes(UPDATEINTERVAL);
                        }
                    }
                    // StopSynchronizing takes effect only after this delay, when the while
                    // condition is checked again.
                    await Task.Delay(TimeSpan.FromMinutes(1)).ConfigureAwait(false);
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Calls already started by the loop keep running after this.
        /// </summary>
        public void StopSynchronizing()
        {
            isSynchronizing = false;
        }

        /// <summary>
        /// Returns true only when the list is non-empty, the post succeeded and UpdateSyncTime
        /// returned true. An empty list gives false with no request and no change to the sync time;
        /// any exception is sent to Crashes with the ReqType and path and also gives false.
        /// </summary>
        private async Task<bool> SyncUp<T>(ReqType reqType, List<T> dataList, bool isNewApi = false)
        {
            // Stays empty in the crash data if the failure happens before the path is read from
            // the ReqType's ApiAttribute.
            string apiPath = string.Empty;

            try
            {
                if (dataList.Count > 0)
                {
                    //api path is not set
                    if (string.IsNullOrEmpty(apiPath))
                        apiPath = reqType.GetAttribute<ApiAttribute>().Api;

                    // isNewApi is passed through unchanged; only the by-day trade and institute
                    // uploads set it.
                    var result = await new RestClient().PostAsync<List<T>>(dataList, apiPath, isNewApi).ConfigureAwait(false);
                    if (result) return await _syncInfoServices.UpdateSyncTime(reqType).ConfigureAwait(false);
                    return result;
                }
            }
            catch (Exception ex)
            {
                var data = new Dictionary<string, string>
                {
                    {"Function", "SyncService"},
                    {"RequestType", reqType.ToString() },
                    {"ApiPath", apiPath }
                };
                Crashes.TrackError(ex, data);
            }
            return false;
        }

        /// <summary>
        /// Column-name counterpart of SyncUp. Example: a stored time of null is passed to the
        /// callback; if it returns an empty collection the method returns true with no request and
        /// no new timestamp; otherwise the payload is posted and, on success, the column is stamped
        /// with DateTime.Now. Exceptions, including those from the callback, are tracked and give
        /// false.
        /// </summary>
        private async Task<bool> SyncUpAsync<T>(string apiPath, string timeColumnName, Func<DateTime?, Task<T>> onSynchronizing, bool isNewApi = false)
        {
            try
            {
                DateTime? lastSyncTime = await _syncDetailRepo.GetLastSyncTimeAsync(timeColumnName).ConfigureAwait(false);
                T postObj = await onSynchronizing.Invoke(lastSyncTime);

                // Nothing to send is reported as success, which callers such as
                // ScheduleDoctorSyncUpAsync treat as fully synced.
                if (postObj == null)
                    return true;

                // The empty check applies only to collection payloads; a non-null single object is
                // always posted.
                if (postObj.GetType().IsDerivedFromIEnumerable() && ((IEnumerable)postObj).Count() == 0)
                    return true;

                bool result = await new RestClient().PostAsync<T>(postObj, apiPath, isNewApi).ConfigureAwait(false);

                if (result is false)
                    return false;

                // Uses the device's local clock, not the calculated time from
                // AppTimeManagementService that the loop uses.
                return await _syncDetailRepo.UpdateLastSyncTimeAsync(timeColumnName, DateTime.Now).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                var data = new Dictionary<string, string>
                {
                    {"Function", "SyncService"},
                    {"ApiPath", apiPath ?? ""}
                };
                Crashes.TrackError(ex, data);
            }

            return false;
        } 

        /// <summary>
        /// Download path for a reply that is one object. Req is "New" when forceSync is set or
        /// GetAppStatus reports a fresh start, otherwise "Update"; a forced call also sends
        /// DateTime.MinValue as UpdatedAt and sets ReSynced. The return value is UpdateSyncTime's
        /// result after success, and false after a failed reply or an exception.
        /// </summary>
        public async Task<bool> SyncServiceSingle<TResponse, TEntity>(ReqType reqType, bool forceSync = false, Func<TResponse, Task> OnUpdating = null)
            where TResponse : new()
            where TEntity : new()
        {
            try
            {
                var syncTime = forceSync ? DateTime.MinValue : await _syncInfoServices.GetSyncTime(reqType).ConfigureAwait(false);
                var dt = syncTime;
                var isAppJustStat = await _syncInfoServices.GetAppStatus().ConfigureAwait(false);
                var reqObj = new SyncReq
                {
                    EmailAddress = _sessionService.CurrentUser.EmailAddress,
                    LevelCode = _sessionService.CurrentUser.LevelCode,
                    UpdatedAt = dt,
                    Req = isAppJustStat || forceSync ? "New" : "Update",

                    // otherwise api have to identify every time
                    ReSynced = forceSync,

                    BuildVersion = AppInfo.BuildString
                };
                var apiPath = reqType.GetAttribute<ApiAttribute>().Api;
                var result = await new RestClient().PostAsyncSingleData<SyncReq, TResponse>(reqObj, apiPath).ConfigureAwait(false);
                // Item1 is the success flag and Item2 the reply; a failed reply skips every write
                // and leaves the sync time as it was.
                if (result.Item1)
                {
                    // The table is cleared only after a successful forced reply, so a failed
                    // forced request leaves local data untouched.
                    if (forceSync)
                        await DBServices.Instance.DeleteAll<TEntity>().ConfigureAwait(false);

                    // A null reply writes nothing, yet the sync time is still advanced below.
                    if (result.Item2 != null)
                    {
                        if (OnUpdating != null)
                        {
                            // The callback's database writes finish before the sync time below is
                            // updated; a failing write reaches the catch and keeps the old time.
                            await OnUpdating(result.Item2).ConfigureAwait(false);
                        }
                        else
                        {
                            // Without a callback the reply object is upserted as it is, with no
                            // mapping.
                            await DBServices.Instance.InsertUpdateAsync(result.Item2).ConfigureAwait(false);
                        }
                    }

                    return await _syncInfoServices.UpdateSyncTime(reqType).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            return false;
        }

        /// <summary>
        /// List version of SyncServiceSingle with the same request rules. An empty list writes
        /// nothing but still advances the sync time; after a forced call that leaves the table
        /// empty because DeleteAll has already run.
        /// </summary>
        public async Task<bool> SyncService<TResponse, TEntity>(ReqType reqType, bool forceSync = false, Func<List<TResponse>, Task> OnUpdating = null) 
            where TResponse : new()
            where TEntity : new()
        {
            try
            {
                var syncTime = forceSync ? DateTime.MinValue : await _syncInfoServices.GetSyncTime(reqType).ConfigureAwait(false);
                var dt = syncTime;
                var isAppJustStat = await _syncInfoServices.GetAppStatus().ConfigureAwait(false);
                var reqObj = new SyncReq
                {
                    EmailAddress = _sessionService.CurrentUser.EmailAddress,
                    LevelCode = _sessionService.CurrentUser.LevelCode,
                    UpdatedAt = dt,
                    Req = isAppJustStat || forceSync ? "New" : "Update",

                    // otherwise api have to identify every time
                    ReSynced = forceSync,

                    BuildVersion = AppInfo.BuildString
                };

                var apiPath = reqType.GetAttribute<ApiAttribute>().Api;
                var result = await new RestClient().PostAsyncListData<SyncReq, TResponse>(reqObj, apiPath).ConfigureAwait(false);

                if (result.Item1)
                {
                    if (forceSync)
                        await DBServices.Instance.DeleteAll<TEntity>().ConfigureAwait(false);

                    if (result.Item2.Count > 0)
                    {
                        if (OnUpdating != null)
                        {
                            // As in SyncServiceSingle, the callback is awaited, and its exceptions
                            // reach the catch below.
                            await OnUpdating(result.Item2).ConfigureAwait(false);
                        }
                        else
                        {
                            // Every caller in this class passes a callback, so this default branch
                            // is not reached from here.
                            var temp = _mapper.Map<TEntity>(result.Item2);
                            await DBServices.Instance.InsertUpdateAsync(temp).ConfigureAwait(false);
                        }
                    }

                    return await _syncInfoServices.UpdateSyncTime(reqType).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            return false;
        }
        #endregion Generic Sync Methods

        #endregion Synchronization Methods
    }
}
