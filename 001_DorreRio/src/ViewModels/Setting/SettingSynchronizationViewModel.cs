/*
 * Builds and runs a settings screen that lists the data categories the app synchronizes. Each row
 * shows when its category was last synchronized and how many local records it holds, and tapping a
 * row resynchronizes that one category. InitializeAsync first reads one row of timestamps plus
 * per-table record counts for the signed-in user through a single SQL query. It turns that row
 * into two groups of SettingSyncItem entries filtered by configuration flags, then starts a loop
 * that refreshes every item's elapsed-time text every five seconds. A tap runs the item's OnClick
 * delegate, whose returned count and timestamp are written back onto the item, and OnDisappearing
 * stops the refresh loop through the shared CancellationTokenSource and clears every item's
 * syncing flag.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Entities;
using DorreRio.Entities.Analytics.Trade;
using DorreRio.Entities.Schedule;
using DorreRio.Entities.Schedule.Temp;
using DorreRio.Entities.Trade;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DorreRio.ViewModels.Setting
{
    /// <summary>
    /// View model for the synchronization settings page; its list is rebuilt on each
    /// InitializeAsync call and its items are then updated in place by taps and by the refresh
    /// loop.
    /// </summary>
    public class SettingSynchronizationViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for SelectionChangedCommand; it stays null until the property is first
        /// read.
        /// </summary>
        private ICommand selectionChangedCommand;
        /// <summary>
        /// Shared by UpdateLastSyncTimeOnCollectionAsync, which creates it and polls its token, and
        /// OnDisappearing, which cancels it. Each call to the loop stores a new source here, so
        /// only the most recent loop can be cancelled through this field.
        /// </summary>
        private CancellationTokenSource lastSyncTimeUpdateCanellationTokenSource;
        /// <summary>
        /// Seconds between refreshes of the elapsed-time text. With 5, a row synchronized 62
        /// seconds ago is redrawn from its stored time at most about 5 seconds later than the
        /// moment the text would change.
        /// </summary>
        private const int lastSyncTimeUpdateInterval = 5; // interval in seconds

        /// <summary>
        /// Supplies the current user's email address, the naming-scheme terms used in titles and
        /// the configuration flags that decide which rows are listed.
        /// </summary>
        private readonly ISessionService _sessionService;
        /// <summary>
        /// Runs the generic per-entity synchronization that most OnClick delegates call.
        /// </summary>
        private readonly ISynchronizationService _synchronizationService;
        /// <summary>
        /// Gives access to DbContext, which serves the startup stats query and the fresh timestamp
        /// reads after each sync.
        /// </summary>
        private readonly IDatabaseService _databaseService;
        /// <summary>
        /// Local file store behind the Media Upload row; it supplies that row's file count and
        /// performs its upload.
        /// </summary>
        private readonly FileManager _fileManager;

        /// <summary>
        /// Created lazily with ??=, so bindings that read the property repeatedly get the same
        /// Command instance; the typed Command hands its parameter to SelectionChangedAction as a
        /// SettingSyncItem.
        /// </summary>
        public ICommand SelectionChangedCommand => selectionChangedCommand ??= new Command<SettingSyncItem>(SelectionChangedAction);
        /// <summary>
        /// Getter-only and created once, so a bound view keeps the same instance; the contents are
        /// swapped through Reset instead of the property being reassigned.
        /// </summary>
        public GroupableObservableCollection<SettingSyncItem> SyncItemCollection { get; } = new GroupableObservableCollection<SettingSyncItem>();

        /// <summary>
        /// Keeps the injected services and creates its own FileManager instead of receiving one;
        /// navigationService is passed to BaseViewModel.
        /// </summary>
        public SettingSynchronizationViewModel(ISessionService sessionService, INavigationService navigationService, ISynchronizationService synchronizationService, IDatabaseService databaseService) : base(navigationService)
        {
            this._sessionService = sessionService;
            this._synchronizationService = synchronizationService;
            this._databaseService = databaseService;
            this._fileManager = new FileManager();

            Title = "Settings - Synchronize";
        }

        /// <summary>
        /// Builds the list before the refresh loop starts, so the loop has items to update. Because
        /// the loop ends only after OnDisappearing cancels its token, the task returned here stays
        /// incomplete while the page is shown.
        /// </summary>
        public override async Task InitializeAsync()
        {
            // If the stats query fails or finds no row for the user, the collection keeps its
            // previous contents and the loop below still starts over whatever groups it holds.
            await InitializeSyncItemCollectionAsync().ConfigureAwait(false);
            await UpdateLastSyncTimeOnCollectionAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Handles a tap on one row: it marks the row busy, awaits its OnClick delegate and copies
        /// the returned count and timestamp onto it. Being async void, it hands control back to the
        /// Command at the first await and no caller sees its outcome, so the catch below absorbs
        /// every exception from the sync.
        /// </summary>
        private async void SelectionChangedAction(SettingSyncItem syncItem)
        {
            try
            {
                // A null item, as can arrive when the selection is cleared, returns here before
                // IsSyncing is touched; this return inside try also skips the reset at the end,
                // which would otherwise dereference null.
                if (syncItem == null)
                {
                    return;
                }

                // Publishes a message for subscribers to clear the list's selection; while a row
                // stays selected, selecting it again raises no new selection change.
                MessagingCenter.Send(this, "CollectionViewClearSelection");
                // Set before the await, so the row shows as busy for the whole sync;
                // OnDisappearing also clears it if the page is left mid-sync.
                syncItem.IsSyncing = true;

                // A row without OnClick only has IsSyncing switched on and straight back off.
                if (syncItem.OnClick != null)
                {
                    // OnClick returns a two-element Tuple that is deconstructed here. The count
                    // comes from the local store after the sync, and the time comes from a fresh
                    // read of the user's timestamps row.
                    var (recCount, lastSyncTime) = await syncItem.OnClick();
                    syncItem.LastSyncTime = lastSyncTime;
                    // Recomputed at once from the new time, rather than waiting up to five seconds
                    // for the refresh loop to reach this row.
                    syncItem.LastSyncElapsed = lastSyncTime.ToTimeElapsed();
                    syncItem.RecordsCount = recCount;
                }
            }
            catch (Exception)
            {
                // ignored
            }

            // Runs after both success and a swallowed failure, so a failed sync clears the busy
            // state and leaves the row's previous time, elapsed text and count in place.
            syncItem.IsSyncing = false;
        }

        /// <summary>
        /// Loads the stats snapshot and, when one exists, rebuilds the grouped list from it.
        /// </summary>
        private async Task InitializeSyncItemCollectionAsync()
        {
            // ConfigureAwait(true) resumes on the captured context when there is one, so the Reset
            // below runs there.
            var syncStats = await GetSyncStats().ConfigureAwait(true);

            if (syncStats == null)
            {
                // A null snapshot means the query threw or the user has no timestamps row; the
                // existing collection is left as it is, not cleared.
                return;
            }

            var syncItemCollection = GetSyncItemCollection(syncStats);
            // Gives the newly built groups to the existing getter-only instance instead of
            // replacing it.
            SyncItemCollection.Reset(syncItemCollection);
        }

        /// <summary>
        /// Recomputes LastSyncElapsed for every row of every group, then waits the interval, until
        /// the token created here is cancelled.
        /// </summary>
        private async Task UpdateLastSyncTimeOnCollectionAsync()
        {
            // Creates a fresh source on each call; OnDisappearing cancels whichever source is
            // stored here at that moment.
            lastSyncTimeUpdateCanellationTokenSource = new CancellationTokenSource();
            // Cancellation is checked only at the top of each pass. Task.Delay below does not
            // receive the token, so after Cancel the loop ends once its current wait of up to five
            // seconds finishes.
            while (!lastSyncTimeUpdateCanellationTokenSource.Token.IsCancellationRequested)
            {
                // The outer ForEach walks the groups and the inner one walks each group's rows,
                // deriving the text from the stored LastSyncTime. For Media Upload, which starts
                // with the literal "--" and no LastSyncTime, the first pass replaces that text
                // with whatever ToTimeElapsed returns for the unset value.
                SyncItemCollection.ForEach(grp => grp.ForEach(i => i.LastSyncElapsed = i.LastSyncTime.ToTimeElapsed()));
                await Task.Delay(TimeSpan.FromSeconds(lastSyncTimeUpdateInterval));
            }
        }

        /// <summary>
        /// Builds both display groups from one stats snapshot. Each row starts with the snapshot's
        /// timestamp and count for its category and carries an OnClick delegate that synchronizes
        /// the category and returns a new count and time. IsActive is read from the session
        /// configuration here, so flag changes take effect only when the list is rebuilt.
        /// </summary>
        private GroupableObservableCollection<SettingSyncItem> GetSyncItemCollection(SynchronizationServiceStats syncStats)
        {

            // Analytics rows: every one except the first is kept only when trade is enabled. The
            // first sets no IsActive, so whether it is listed depends on SettingSyncItem's default
            // for that property.
            var analyticsList = new List<SettingSyncItem>
            {
                //Analytics
                new SettingSyncItem
                {
                    // LastSyncTime, LastSyncElapsed and RecordsCount come from the snapshot, so
                    // the row shows stored values before any tap; the title embeds the session's
                    // naming-scheme term.
                    Icon = "\uF46D",
                    FontFamily = "FAS",
                    Title = $"{_sessionService.NamingScheme.Doctor} Call Report",
                    LastSyncTime = syncStats.AnalyticDoctorCallReport,
                    LastSyncElapsed = syncStats.AnalyticDoctorCallReport.ToTimeElapsed(),
                    RecordsCount = syncStats.AnalyticDoctorCallReportCount,
                    OnClick = async () =>
                    {
                        // Generic sync for this entity type; the steps after it run only if it
                        // completes without throwing, otherwise SelectionChangedAction's catch
                        // ends the tap.
                        await _synchronizationService.SyncServiceAsync<AnalyticDoctorCallReportEntity>();
                        // Counts local rows after the sync, so the returned figure reflects the
                        // table as it now stands.
                        var recCount = await DBServices.Instance.GetCount<AnalyticDoctorCallReportEntity>();
                        // Re-reads the current user's timestamps row and takes this category's
                        // field. If no row exists, the read returns null and this member access
                        // throws, which ends the tap without updating the row.
                        var lastSyncTime = (await GetLastSyncTimeAsync()).AnalyticDoctorCallReport;
                        // Tuple.Create builds the pair that SelectionChangedAction deconstructs
                        // into count and time.
                        return Tuple.Create(recCount, lastSyncTime);
                    }
                },
                new SettingSyncItem
                {
                    Icon = "\uF46D",
                    FontFamily = "FAS",
                    Title = "TPOSM/PPOSM Types",
                    LastSyncTime = syncStats.TPOSMPPOSMType,
                    LastSyncElapsed = syncStats.TPOSMPPOSMType.ToTimeElapsed(),
                    RecordsCount = syncStats.TPOSMPPOSMTypeCount,
                    OnClick = async () =>
                    {
                        await _synchronizationService.SyncServiceAsync<TPOSMPPOSMTypeEntity>();
                        var recCount = await DBServices.Instance.GetCount<TPOSMPPOSMTypeEntity>();
                        // Reads the same column that seeded LastSyncTime, so the startup value and
                        // the value after a tap come from one source.
                        var lastSyncTime = (await GetLastSyncTimeAsync()).TPOSMPPOSMType;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsTradeEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF217",
                    FontFamily = "FAS",
                    Title = "Trade Order",
                    LastSyncTime = syncStats.AnalyticTradeOrder,
                    LastSyncElapsed = syncStats.AnalyticTradeOrder.ToTimeElapsed(),
                    RecordsCount = syncStats.AnalyticTradeOrderCount,
                    OnClick = async () =>
                    {
                        await _synchronizationService.SyncServiceAsync<AnalyticTradeOrderEntity>();
                        var recCount = await DBServices.Instance.GetCount<AnalyticTradeOrderEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).AnalyticTradeOrder;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsTradeEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF0C0",
                    FontFamily = "FAS",
                    Title = "Customer Call Report",
                    LastSyncTime = syncStats.AnalyticCustomerCallReport,
                    LastSyncElapsed = syncStats.AnalyticCustomerCallReport.ToTimeElapsed(),
                    RecordsCount = syncStats.AnalyticCustomerCallReportCount,
                    OnClick = async () =>
                    {
                        // Seeded from AnalyticCustomerCallReportCount, which the stats query
                        // counts from the AnalyticCustomerCallReport table.
                        await _synchronizationService.SyncServiceAsync<AnalyticCustomerCallReportEntity>();
                        var recCount = await DBServices.Instance.GetCount<AnalyticCustomerCallReportEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).AnalyticCustomerCallReport;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsTradeEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF0C0",
                    FontFamily = "FAS",
                    Title = "Customer Visit",
                    LastSyncTime = syncStats.AnalyticCustomerCallReportInstitute,
                    LastSyncElapsed = syncStats.AnalyticCustomerCallReportInstitute.ToTimeElapsed(),
                    RecordsCount = syncStats.AnalyticCustomerCallReportInstituteCount,
                    OnClick = async () =>
                    {
                        // This "Customer Visit" row belongs to the Analytics group and uses the
                        // AnalyticCustomerCallReportInstitute column; the General group holds a
                        // separate upload row with the same title.
                        await _synchronizationService.SyncServiceAsync<AnalyticCustomerCallReportInstituteEntity>();
                        var recCount = await DBServices.Instance.GetCount<AnalyticCustomerCallReportInstituteEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).AnalyticCustomerCallReportInstitute;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsTradeEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF468",
                    FontFamily = "FAS",
                    Title = "Stock Report",
                    LastSyncTime = syncStats.AnalyticStockReport,
                    LastSyncElapsed = syncStats.AnalyticStockReport.ToTimeElapsed(),
                    RecordsCount = syncStats.AnalyticStockReportCount,
                    OnClick = async () =>
                    {
                        // Seeded from AnalyticStockReportCount, which the stats query counts from
                        // the AnalyticStockReport table.
                        await _synchronizationService.SyncServiceAsync<AnalyticTradeStockReportEntity>();
                        var recCount = await DBServices.Instance.GetCount<AnalyticTradeStockReportEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).AnalyticStockReport;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsTradeEnabled
                }
            };


            //General
            var settingItems = new List<SettingSyncItem>
            {
                new SettingSyncItem
                {
                    // General rows: each starts from the snapshot and is filtered by its own
                    // configuration flag where one is set. This first row sets IsActive to true,
                    // so it is listed whenever the list is built.
                    Icon = "\uF509",
                    FontFamily = "FAS",
                    Title = "App config and User Data",
                    LastSyncTime = syncStats.UserSync,
                    LastSyncElapsed = syncStats.UserSync.ToTimeElapsed(),
                    RecordsCount = syncStats.UserCount,
                    OnClick = async () =>
                    {
                        // User data goes through SyncAppService's user sync rather than the
                        // generic entity sync.
                        await SyncAppService.Instance.SyncUsers();
                        // The refreshed count includes only user rows whose EmailAddress equals
                        // the current user's.
                        var recCount = await DBServices.Instance.GetCount<UserEntity>(x => x.EmailAddress == _sessionService.CurrentUser.EmailAddress);
                        var lastSyncTime = (await GetLastSyncTimeAsync()).UserSync;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = true
                },
                new SettingSyncItem
                {
                    Icon = "\uF0F0",
                    FontFamily = "FAS",
                    Title = _sessionService.NamingScheme.Doctor,
                    LastSyncTime = syncStats.Doctors,
                    LastSyncElapsed = syncStats.Doctors.ToTimeElapsed(),
                    RecordsCount = syncStats.DoctorCount,
                    OnClick = async () =>
                    {
                        await _synchronizationService.SyncServiceAsync<DoctorEntity>();
                        // Counts only doctors with IsException false, matching the DoctorCount
                        // subquery that filters on IsException = 0.
                        var recCount = await DBServices.Instance.GetCount<DoctorEntity>(x => x.IsException == false);
                        var lastSyncTime = (await GetLastSyncTimeAsync()).Doctors;
                        return Tuple.Create(recCount, lastSyncTime);
                    }
                },
               new SettingSyncItem
                {
                    Icon = "\uF0F0",
                    FontFamily = "FAS",
                    Title = "Sub-Customer",
                    LastSyncTime = syncStats.SubCustomer,
                    LastSyncElapsed = syncStats.SubCustomer.ToTimeElapsed(),
                    RecordsCount = syncStats.SubCustomerCount,
                    OnClick = async () =>
                    {
                        // Sub-customer and customer-project rows are listed only when trade is
                        // enabled.
                        await _synchronizationService.SyncServiceAsync<SubCustomerEntity>();
                        var recCount = await DBServices.Instance.GetCount<SubCustomerEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).SubCustomer;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsTradeEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF0F0",
                    FontFamily = "FAS",
                    Title = "Customer Projects",
                    LastSyncTime = syncStats.CustomerProject,
                    LastSyncElapsed = syncStats.CustomerProject.ToTimeElapsed(),
                    RecordsCount = syncStats.CustomerProjectCount,
                    OnClick = async () =>
                    {
                        await _synchronizationService.SyncServiceAsync<CustomerProjectEntity>();
                        var recCount = await DBServices.Instance.GetCount<CustomerProjectEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).CustomerProject;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsTradeEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF484",
                    FontFamily = "FAS",
                    Title = _sessionService.NamingScheme.Product,
                    LastSyncTime = syncStats.Products,
                    LastSyncElapsed = syncStats.Products.ToTimeElapsed(),
                    RecordsCount = syncStats.ProductCount,
                    OnClick = async () =>
                    {
                        // The Product, Academics, FieldForces, Gimmick, Remarks and Doctor rows
                        // set no IsActive, so their listing follows SettingSyncItem's default.
                        await _synchronizationService.SyncServiceAsync<ProductEntity>();
                        var recCount = await DBServices.Instance.GetCount<ProductEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).Products;
                        return Tuple.Create(recCount, lastSyncTime);
                    }
                },
                new SettingSyncItem
                {
                    Icon = "\uF02D",
                    FontFamily = "FAS",
                    Title = "Academics",
                    LastSyncTime = syncStats.Academic,
                    LastSyncElapsed = syncStats.Academic.ToTimeElapsed(),
                    RecordsCount = syncStats.AcademicCount,
                    OnClick = async () =>
                    {
                        await _synchronizationService.SyncServiceAsync<AcademicEntity>();
                        var recCount = await DBServices.Instance.GetCount<AcademicEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).Academic;
                        return Tuple.Create(recCount, lastSyncTime);
                    }
                },
                new SettingSyncItem
                {
                    Icon = "\uF0C0",
                    FontFamily = "FAS",
                    Title = "FieldForces",
                    LastSyncTime = syncStats.FieldForce,
                    LastSyncElapsed = syncStats.FieldForce.ToTimeElapsed(),
                    RecordsCount = syncStats.FieldForceCount,
                    OnClick = async () =>
                    {
                        // Seeded from FieldForceCount, which the stats query counts from the
                        // FieldForce table.
                        await _synchronizationService.SyncServiceAsync<FieldForceEntity>();
                        var recCount = await DBServices.Instance.GetCount<FieldForceEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).FieldForce;
                        return Tuple.Create(recCount, lastSyncTime);
                    }
                },
                new SettingSyncItem
                {
                    Icon = "\uF03A",
                    FontFamily = "FAS",
                    Title = _sessionService.NamingScheme.Gimmick,
                    LastSyncTime = syncStats.Gimmick,
                    LastSyncElapsed = syncStats.Gimmick.ToTimeElapsed(),
                    RecordsCount = syncStats.GimmickCount,
                    OnClick = async () =>
                    {
                        await _synchronizationService.SyncServiceAsync<GimmickEntity>();
                        var recCount = await DBServices.Instance.GetCount<GimmickEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).Gimmick;
                        return Tuple.Create(recCount, lastSyncTime);
                    }
                },
                new SettingSyncItem
                {
                    Icon = "\uF1C1",
                    FontFamily = "FAR",
                    Title = "Pdfs",
                    LastSyncTime = syncStats.PdfMedia,
                    LastSyncElapsed = syncStats.PdfMedia.ToTimeElapsed(),
                    RecordsCount = syncStats.PdfCount,
                    OnClick = async () =>
                    {
                        // PDFs sync through SyncAppService.SyncPdfs, and the row is listed only
                        // when PDFs are enabled in the configuration.
                        await SyncAppService.Instance.SyncPdfs();
                        var recCount = await DBServices.Instance.GetCount<PdfMediaEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).PdfMedia;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsPdfEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF2B6",
                    FontFamily = "FAS",
                    Title = "Notification",
                    LastSyncTime = syncStats.AppNotification,
                    LastSyncElapsed = syncStats.AppNotification.ToTimeElapsed(),
                    RecordsCount = syncStats.PopupCount,
                    OnClick = async () =>
                    {
                        // Seeded from PopupCount, which the stats query counts from the
                        // AppNotification table, and refreshed from a count of
                        // AppNotificationEntity rows.
                        await SyncAppService.Instance.SyncAppNotificationAsync();
                        var recCount = await DBServices.Instance.GetCount<AppNotificationEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).AppNotification;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsNotificationEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF075",
                    FontFamily = "FAR",
                    Title = "Remarks",
                    LastSyncTime = syncStats.Remarks,
                    LastSyncElapsed = syncStats.Remarks.ToTimeElapsed(),
                    RecordsCount = syncStats.RemarksCount,
                    OnClick = async () =>
                    {
                        await _synchronizationService.SyncServiceAsync<RemarkEntity>();
                        var recCount = await DBServices.Instance.GetCount<RemarkEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).Remarks;
                        return Tuple.Create(recCount, lastSyncTime);
                    }
                },
                //Schedule Items
                new SettingSyncItem
                {
                    Icon = "\uF017",
                    FontFamily = "FAS",
                    Title = "Schedule History",
                    LastSyncTime = syncStats.Schedule,
                    LastSyncElapsed = syncStats.Schedule.ToTimeElapsed(),
                    RecordsCount = syncStats.ScheduleCount,
                    OnClick = async () =>
                    {
                        // The schedule rows that follow are listed when scheduling is enabled,
                        // except Institute Department Person, which depends on the trade flag.
                        await SyncAppService.Instance.SyncScheduleAsync();
                        var recCount = await DBServices.Instance.GetCount<ScheduleEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).Schedule;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsScheduleEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF4FD",
                    FontFamily = "FAS",
                    Title = "Schedule Doctors",
                    LastSyncTime = syncStats.ScheduleDoctor,
                    LastSyncElapsed = syncStats.ScheduleDoctor.ToTimeElapsed(),
                    RecordsCount = syncStats.ScheduleDoctorCount,
                    OnClick = async () =>
                    {
                        // Two syncs run in order, first SyncAppService's schedule-doctor sync and
                        // then the generic sync for ScheduleDoctorEntity; a throw in the first
                        // skips the second.
                        await SyncAppService.Instance.SyncScheduleDoctorAsync();
                        await _synchronizationService.SyncServiceAsync<ScheduleDoctorEntity>();
                        var recCount = await DBServices.Instance.GetCount<ScheduleDoctorEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).ScheduleDoctor;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsScheduleEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF279",
                    FontFamily = "FAR",
                    Title = "Distances",
                    LastSyncTime = syncStats.Schedule,
                    LastSyncElapsed = syncStats.Schedule.ToTimeElapsed(),
                    RecordsCount = syncStats.DistanceCount,
                    OnClick = async () =>
                    {
                        await _synchronizationService.SyncServiceAsync<DistanceEntity>();
                        var recCount = await DBServices.Instance.GetCount<DistanceEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).Distance;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsScheduleEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF54B",
                    FontFamily = "FAS",
                    Title = "Visit Types",
                    LastSyncTime = syncStats.VisitType,
                    LastSyncElapsed = syncStats.VisitType.ToTimeElapsed(),
                    RecordsCount = syncStats.VisitTypeCount,
                    OnClick = async () =>
                    {
                        await _synchronizationService.SyncServiceAsync<VisitTypeEntity>();
                        var recCount = await DBServices.Instance.GetCount<VisitTypeEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).VisitType;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsScheduleEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF128",
                    FontFamily = "FAS",
                    Title = "Institute Department Person",
                    LastSyncTime = syncStats.InstituteCustomerDepartmentPerson,
                    LastSyncElapsed = syncStats.InstituteCustomerDepartmentPerson.ToTimeElapsed(),
                    RecordsCount = syncStats.InstituteCustomerDepartmentPersonCount,
                    OnClick = async () =>
                    {
                        await _synchronizationService.SyncServiceAsync<InstituteCustomerDepartmentPersonEntity>();
                        var recCount = await DBServices.Instance.GetCount<InstituteCustomerDepartmentPersonEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).InstituteCustomerDepartmentPerson;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsTradeEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF128",
                    FontFamily = "FAS",
                    Title = "Visit Purpose",
                    LastSyncTime = syncStats.VisitPurpose,
                    LastSyncElapsed = syncStats.VisitPurpose.ToTimeElapsed(),
                    RecordsCount = syncStats.VisitPurposeCount,
                    OnClick = async () =>
                    {
                        await _synchronizationService.SyncServiceAsync<VisitPurposeEntity>();
                        var recCount = await DBServices.Instance.GetCount<VisitPurposeEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).VisitPurpose;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsScheduleEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF4DE",
                    FontFamily = "FAS",
                    Title = $"{_sessionService.NamingScheme.Product} Sale",
                    LastSyncTime = syncStats.ProductSale,
                    LastSyncElapsed = syncStats.ProductSale.ToTimeElapsed(),
                    RecordsCount = syncStats.ProductSaleCount,
                    OnClick = async () =>
                    {
                        // Product sales sync through SyncAppService.SyncProductSale and are listed
                        // only when product sale is enabled.
                        await SyncAppService.Instance.SyncProductSale();
                        var recCount = await DBServices.Instance.GetCount<ProductSaleEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).ProductSale;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsProductSaleEnabled
                },
                 new SettingSyncItem
                {
                    Icon = "\uF4AD",
                    FontFamily = "FAR",
                    Title = "Feedbacks",
                    LastSyncTime = syncStats.CallReportFeedback,
                    LastSyncElapsed = syncStats.CallReportFeedback.ToTimeElapsed(),
                    RecordsCount = syncStats.SampleFeedbackCount,
                    OnClick = async () =>
                    {
                        // Passes false to SyncServiceAsync, whereas the Quiz row passes true and
                        // every other generic call passes no argument.
                        await _synchronizationService.SyncServiceAsync<CallReportFeedbackEntity>(false);
                        var recCount = await DBServices.Instance.GetCount<CallReportFeedbackEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).CallReportFeedback;
                        return Tuple.Create(recCount, lastSyncTime);
                    }
                },
                new SettingSyncItem
                {
                    Icon = "\uF46D",
                    FontFamily = "FAS",
                    Title = $"{_sessionService.NamingScheme.SampleDrop} Data Upload",
                    LastSyncTime = syncStats.ReportedDoctorSyncUp,
                    LastSyncElapsed = syncStats.ReportedDoctorSyncUp.ToTimeElapsed(),
                    RecordsCount = syncStats.ReportingCount,
                    OnClick = async () =>
                    {
                        // The sampling upload runs SyncSamplingsAsync and then counts
                        // DoctorCallReportEntity rows; its starting figure is ReportingCount,
                        // which the stats query counts from doctor_call_report.
                        await SyncAppService.Instance.SyncSamplingsAsync();
                        var recCount = await DBServices.Instance.GetCount<DoctorCallReportEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).ReportedDoctorSyncUp;
                        return Tuple.Create(recCount, lastSyncTime);
                    }
                },
                new SettingSyncItem
                {
                    Icon = "\uF46D",
                    FontFamily = "FAS",
                    Title = "Trade Data Upload",
                    LastSyncTime = syncStats.TradeCustomerCallReportUp,
                    LastSyncElapsed = syncStats.TradeCustomerCallReportUp.ToTimeElapsed(),
                    RecordsCount = 0,
                    OnClick = async () =>
                    {
                        // The stats query supplies no count for this row, so RecordsCount starts
                        // at 0 until a successful tap replaces it with the local
                        // TradeCustomerCallReportEntity count.
                        await SyncAppService.Instance.TradeVisitAllReportSyncUp();
                        var recCount = await DBServices.Instance.GetCount<TradeCustomerCallReportEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).TradeCustomerCallReportUp;
                        return Tuple.Create(recCount, lastSyncTime);
                    }
                },
                new SettingSyncItem
                {
                    Icon = "\uF46D",
                    FontFamily = "FAS",
                    Title = "Customer Visit",
                    LastSyncTime = syncStats.TradeCustomerCallReportInstituteUp,
                    LastSyncElapsed = syncStats.TradeCustomerCallReportInstituteUp.ToTimeElapsed(),
                    RecordsCount = 0,
                    OnClick = async () =>
                    {
                        // Second row titled "Customer Visit", placed in the General group; like
                        // the trade upload above, its count starts at 0, and it reads the
                        // TradeCustomerCallReportInstituteUp timestamp.
                        await SyncAppService.Instance.CustomerCallReportInstituteAllReportSyncUp();
                        var recCount = await DBServices.Instance.GetCount<TradeCustomerCallReportInstituteEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).TradeCustomerCallReportInstituteUp;
                        return Tuple.Create(recCount, lastSyncTime);
                    }
                },
                new SettingSyncItem
                {
                    Icon = "\uF500",
                    FontFamily = "FAS",
                    Title = "Accompanied/Join With",
                    LastSyncTime = syncStats.SeniorAccompanied,
                    LastSyncElapsed = syncStats.SeniorAccompanied.ToTimeElapsed(),
                    RecordsCount = syncStats.SeniorAccompaniedCount,
                    OnClick = async () =>
                    {
                        await _synchronizationService.SyncServiceAsync<SeniorAccompaniedEntity>();
                        var recCount = await DBServices.Instance.GetCount<SeniorAccompaniedEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).SeniorAccompanied;
                        return Tuple.Create(recCount, lastSyncTime);
                    }
                },
                // Dashboard sync item
                new SettingSyncItem
                {
                    Icon = "\uF080",
                    FontFamily = "FAR",
                    Title = "Dashboard",
                    LastSyncTime = syncStats.DashboardAnalytic,
                    LastSyncElapsed = syncStats.DashboardAnalytic.ToTimeElapsed(),
                    RecordsCount = syncStats.TsoCount,
                    OnClick = async () =>
                    {
                        // Seeded from TsoCount, which the stats query counts from TsoAnalysis, and
                        // refreshed from a count of DashboardAnalyticEntity rows.
                        await SyncAppService.Instance.SyncDashboardAnalytic();
                        var recCount = await DBServices.Instance.GetCount<DashboardAnalyticEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).DashboardAnalytic;
                        return Tuple.Create(recCount, lastSyncTime);
                    }
                },
                new SettingSyncItem
                {
                    Icon = "\uF04B",
                    FontFamily = "FAS",
                    Title = "Videos",
                    LastSyncTime = syncStats.VideoMedia,
                    LastSyncElapsed = syncStats.VideoMedia.ToTimeElapsed(),
                    RecordsCount = syncStats.VideoCount,
                    OnClick = async () =>
                    {
                        await SyncAppService.Instance.SyncVideos();
                        // Seeded from VideoCount, which the stats query counts from VideoList, and
                        // refreshed by counting the Video type.
                        var recCount = await DBServices.Instance.GetCount<Video>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).VideoMedia;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsVideoEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF030",
                    FontFamily = "FAS",
                    Title = "Media Upload",
                    LastSyncElapsed = "--",
                    RecordsCount = _fileManager.GetAllFileCount(),
                    OnClick = async () =>
                    {
                        // Both the starting and refreshed counts come from FileManager, not the
                        // database. UploadFiles is called without await, so the count on the next
                        // line is taken as soon as that call returns.
                        _fileManager.UploadFiles();
                        var recCount = _fileManager.GetAllFileCount();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).VideoMedia;
                        return Tuple.Create(recCount, lastSyncTime);
                    }
                },
                new SettingSyncItem
                {
                    Icon = "\uF21D",
                    FontFamily = "FAS",
                    Title = "Field Force Location",
                    LastSyncTime = syncStats.FFLocation,
                    LastSyncElapsed = syncStats.FFLocation.ToTimeElapsed(),
                    RecordsCount = syncStats.FFLocationCount,
                    OnClick = async () =>
                    {
                        // Listed only with geolocation enabled; seeded from FFLocationCount, which
                        // the stats query counts from the FFLocation table.
                        await _synchronizationService.SyncServiceAsync<FieldForceLocationEntity>();
                        var recCount = await DBServices.Instance.GetCount<FieldForceLocationEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).FFLocation;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsGeoLocationEnabled
                },
                // Quiz sync item
                new SettingSyncItem
                {
                    Icon = "\uF059",
                    FontFamily = "FAR",
                    Title = "Quiz",
                    LastSyncTime = syncStats.Quiz,
                    LastSyncElapsed = syncStats.Quiz.ToTimeElapsed(),
                    RecordsCount = syncStats.QuizCount,
                    OnClick = async () =>
                    {
                        // SyncAppService.SyncQuiz runs first, then the generic sync with true;
                        // both must succeed before the count and time are read.
                        await SyncAppService.Instance.SyncQuiz();
                        await _synchronizationService.SyncServiceAsync<QuizEntity>(true);
                        var recCount = await DBServices.Instance.GetCount<QuizEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).Quiz;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsQuizEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF0F0",
                    FontFamily = "FAS",
                    Title = "Doctor Management",
                    LastSyncTime = syncStats.DoctorManagement,
                    LastSyncElapsed = syncStats.DoctorManagement.ToTimeElapsed(),
                    RecordsCount = syncStats.DoctorManagementCount,
                    OnClick = async () =>
                    {
                        // Doctor Management and Doctor Addition share the
                        // IsDoctorManagementEnabled flag, so they are listed or hidden together.
                        await SyncAppService.Instance.SyncDoctorManagement();
                        var recCount = await DBServices.Instance.GetCount<DoctorManagementEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).DoctorManagement;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsDoctorManagementEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF0F0",
                    FontFamily = "FAS",
                    Title = "Doctor Addition",
                    LastSyncTime = syncStats.DoctorAddition,
                    LastSyncElapsed = syncStats.DoctorAddition.ToTimeElapsed(),
                    RecordsCount = syncStats.DoctorAdditionCount,
                    OnClick = async () =>
                    {
                        await SyncAppService.Instance.SyncDoctorAddition();
                        var recCount = await DBServices.Instance.GetCount<DoctorAdditionEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).DoctorAddition;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsDoctorManagementEnabled
                },
                //Top Brick Sale
                new SettingSyncItem
                {
                    Icon = "\uF1FE",
                    FontFamily = "FAS",
                    Title = $"Top Brick / Customer Sale",
                    LastSyncTime = syncStats.TopBrandCustomerSale,
                    LastSyncElapsed = syncStats.TopBrandCustomerSale.ToTimeElapsed(),
                    RecordsCount = syncStats.TopBrandCustomerSaleCount,
                    OnClick = async () =>
                    {
                        // Listed when either the top-brick or the top-customer sale flag is set;
                        // one entity type backs both.
                        await SyncAppService.Instance.SyncTopBrandCustomerSale();
                        var recCount = await DBServices.Instance.GetCount<TopBrandCustomerSaleEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).TopBrandCustomerSale;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsTopBrickSaleEnabled || _sessionService.Configuration.IsTopCustomerSaleEnabled
                },
                new SettingSyncItem
                {
                    Icon = "\uF1FE",
                    FontFamily = "FAS",
                    Title = $"Miscellaneous Items",
                    LastSyncTime = syncStats.MiscellaneousHead,
                    LastSyncElapsed = syncStats.MiscellaneousHead.ToTimeElapsed(),
                    RecordsCount = syncStats.MiscellaneousItemsCount,
                    OnClick = async () =>
                    {
                        // Listed only when expenses are enabled; seeded from
                        // MiscellaneousItemsCount, which the stats query counts from the
                        // MiscellaneousHead table, and timed by the MiscellaneousHead column.
                        await _synchronizationService.SyncServiceAsync<MiscellaneousItemEntity>();
                        var recCount = await DBServices.Instance.GetCount<MiscellaneousItemEntity>();
                        var lastSyncTime = (await GetLastSyncTimeAsync()).MiscellaneousHead;
                        return Tuple.Create(recCount, lastSyncTime);
                    },
                    IsActive = _sessionService.Configuration.IsExpenseEnabled
                }
            };


            //Group List
            var items = new GroupableObservableCollection<SettingSyncItem>
            {
                new GroupableCollection<SettingSyncItem>("Analytics", "A", analyticsList.Where(item => item.IsActive)),
                new GroupableCollection<SettingSyncItem>("General", "G", settingItems.Where(item => item.IsActive))
            };

            // Returns two groups, Analytics keyed "A" and General keyed "G", each holding only the
            // rows whose IsActive was true when built; a group whose rows are all inactive is
            // still present but empty.
            return items;
        }

        /// <summary>
        /// Returns one snapshot row for the current user, or null when the query throws or the user
        /// has no timestamps row.
        /// </summary>
        private async Task<SynchronizationServiceStats> GetSyncStats()
        {
            try
            {
                // The single row comes from cross-joining the user's
                // SynchronizationServiceDateTime row with one-row subqueries, each counting a
                // table into column c, which is renamed to the matching *Count property; the ?
                // placeholder is bound to the current email. With no timestamps row for that
                // email, the join yields zero rows and FirstOrDefault returns null. With one row
                // and 40 products, ProductCount is 40.
                return (await _databaseService.DbContext.QueryAsync<SynchronizationServiceStats>(@"SELECT si.*, sdoc.c ScheduleDoctorCount, da.c DoctorAdditionCount, dm.c AS DoctorManagementCount, u.c AS UserCount, qz.c AS QuizCount, vst.c AS VisitTypeCount, dst.c AS DistanceCount, sch.c AS ScheduleCount, psale.c AS ProductSaleCount, d.c AS DoctorCount, p.c AS ProductCount, pdf.c AS PdfCount, vid.c AS VideoCount, ff.c AS FieldForceCount, ps.c AS ReportingCount, anyltDocCallRpt.c AS AnalyticDoctorCallReportCount, pp.c AS PopupCount, tso.c AS TsoCount, ex.c AS ExceptionsCount, rem.c AS RemarksCount, sa.c AS SeniorAccompaniedCount, aca.c AS AcademicCount, gim.c AS GimmickCount, ffloc.c AS FFLocationCount, band.c AS BandwidthStatsCount, geo.c AS GeoLocationCount, nav.c AS NavigationCount, fd.c AS SampleFeedbackCount, vpur.c AS VisitPurposeCount, tbs.c AS TopBrandCustomerSaleCount, misc.c AS MiscellaneousItemsCount,accr.c AS AnalyticCustomerCallReportCount, ato.c AS AnalyticTradeOrderCount, asr.c AS AnalyticStockReportCount, tposm.c AS TPOSMPPOSMTypeCount, acrie.c AS AnalyticCustomerCallReportInstituteCount, subcust.c AS SubCustomerCount, custproj.c AS CustomerProjectCount, idp.c AS InstituteCustomerDepartmentPersonCount FROM SynchronizationServiceDateTime si, (SELECT count(*) AS c FROM doctors WHERE IsException = 0) d, (SELECT count(*) AS c FROM MiscellaneousHead) misc, (SELECT count(*) AS c FROM products) p, (SELECT count(*) AS c FROM PdfList) pdf, (SELECT count(*) AS c FROM VideoList) vid, (SELECT count(*) AS c FROM FieldForce) ff, (SELECT count(*) AS c FROM AnalyticDoctorCallReport) anyltDocCallRpt, (SELECT count(*) AS c FROM doctor_call_report) ps, (SELECT count(*) AS c FROM ProductSale) psale, (SELECT count(*) AS c FROM AppNotification) pp, (SELECT count(*) AS c FROM TsoAnalysis) tso, (SELECT count(*) AS c FROM doctors WHERE IsException = 1) ex, (SELECT count(*) AS c FROM Remarks) rem, (SELECT count(*) AS c FROM SeniorAccompanied) sa, (SELECT count(*) AS c FROM Academics) aca, (SELECT count(*) AS c FROM Gimmick) gim, (SELECT count(*) AS c FROM FFLocation) ffloc, (SELECT count(*) AS c FROM BandwidthStats) band, (SELECT count(*) AS c FROM GeoLocation) geo, (SELECT count(*) AS c FROM NavigationData) nav, (SELECT count(*) AS c FROM CallReportFeedback) fd, (SELECT count(*) AS c FROM ScheduleEntity) sch, (SELECT count(*) AS c FROM Distance) dst, (SELECT count(*) AS c FROM VisitType) vst, (SELECT count(*) AS c FROM Quiz) qz, (SELECT count(*) AS c FROM doctor_management_tbl) dm,(SELECT count(*) AS c FROM doctor_addition_renamed_tbl) da, (SELECT count(*) AS c FROM user_tbl) u, (SELECT count(*) AS c FROM visit_purpose) vpur, (SELECT count(*) AS c FROM top_brand_customer_sale_tbl) tbs, (SELECT count(*) AS c FROM AnalyticCustomerCallReport) accr, (SELECT count(*) AS c FROM AnalyticTradeOrder) ato, (SELECT count(*) AS c FROM AnalyticStockReport) asr, (SELECT count(*) AS c FROM AnalyticCustomerCallReportInstitute) acrie, (SELECT count(*) AS c FROM TPOSMPPOSMType) tposm, (SELECT count(*) AS c FROM InstituteCustomerDepartmentPersonEntity) idp, (SELECT count(*) AS c FROM SubCustomer) subcust, (SELECT count(*) AS c FROM CustomerProject) custproj, (SELECT count(*) AS c FROM ScheduleDoctor WHERE IsDeleted = 0) sdoc WHERE si.EmailAddress = ?", _sessionService.CurrentUser.EmailAddress).ConfigureAwait(true)).FirstOrDefault();
            }
            catch (Exception)
            {
                // Every exception becomes null, which InitializeSyncItemCollectionAsync treats as
                // a signal to leave the list unchanged.
                return null;
            }
        }

        /// <summary>
        /// Called by the OnClick delegates after their sync, so each tap reads the timestamps row
        /// afresh instead of reusing the startup snapshot.
        /// </summary>
        private async Task<SynchronizationServiceDateTime> GetLastSyncTimeAsync()
        {
            try
            {
                // FirstOrDefaultAsync yields null when no row matches the email, and the caller's
                // member access on that result then throws.
                return await _databaseService.DbContext.Table<SynchronizationServiceDateTime>().FirstOrDefaultAsync(x => x.EmailAddress == _sessionService.CurrentUser.EmailAddress);
            }
            catch (Exception)
            {
                // throw; keeps the original stack trace; the exception passes through the OnClick
                // delegate to SelectionChangedAction, whose catch absorbs it.
                throw;
            }
        }

        /// <summary>
        /// Ends page-level activity when the page is hidden; in-flight syncs are not cancelled.
        /// </summary>
        public override void OnDisappearing()
        {
            // Clears the busy flag on all rows; a sync still running will, once it finishes, clear
            // its own row's flag again and write the count and time on success.
            SyncItemCollection.ForEach(grp => grp.ForEach(i => i.IsSyncing = false));
            // The null-conditional call covers OnDisappearing running before the refresh loop has
            // created its source.
            lastSyncTimeUpdateCanellationTokenSource?.Cancel();
        }
    }
}
