/*
 * Builds the app's side-menu: a fixed list of sixteen entries, each pairing a title, route, light
 * and dark images, an icon glyph and an ordered chain of view model types with an IsActive flag.
 * The flags, and four of the titles, are read from the session service each time the list is
 * built. GetActiveMenuItems builds the full list and keeps only the active entries. The session's
 * Configuration and NamingScheme must therefore be loaded before either method is called. The
 * Logout entry carries a click action instead of a view model chain and is always active.
 */
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Models;
using DorreRio.ViewModels;
using DorreRio.ViewModels.Analytics;
using DorreRio.ViewModels.Expense;
using DorreRio.ViewModels.Schedule;
using DorreRio.ViewModels.Trade;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace DorreRio.Repositories
{
    /// <summary>
    /// Turns the session's feature switches into menu entries; it has no storage of its own,
    /// despite the repository name.
    /// </summary>
    public class NavigationRepository : INavigationRepository
    {
        /// <summary>
        /// Source of the Configuration feature flags and NamingScheme titles. It is read on every
        /// GetAllMenuItems call, not in the constructor, so the menu reflects whatever session is
        /// current at call time.
        /// </summary>
        private readonly ISessionService _sessionService;

        /// <summary>
        /// Receives the session service by injection. Nothing is read from it yet, so an unloaded
        /// session does no harm at construction.
        /// </summary>
        public NavigationRepository(ISessionService sessionService)
        {
            // No null check is made, so a missing service only fails when the first menu is built.
            _sessionService = sessionService;
        }

        /// <summary>
        /// Returns only the entries whose IsActive flag was true when the list was built. Because
        /// Logout is hard-wired active, the result always holds at least that entry, even with
        /// every feature switched off.
        /// </summary>
        public IEnumerable<NavigationItem> GetActiveMenuItems()
        {
            // ToList takes a snapshot, so callers get a stable list that is not re-filtered or
            // rebuilt when they enumerate it again.
            return GetAllMenuItems()
                .Where(mi => mi.IsActive)
                .ToList();
        }

        /// <summary>
        /// Builds a new list on every call, so it always reflects the current configuration.
        /// Callers holding an older result keep the flags and titles from that earlier call.
        /// </summary>
        public IEnumerable<NavigationItem> GetAllMenuItems()
        {
            // Entries appear in Id order, 1 to 16. Tour planning, scheduled, unscheduled and
            // exception reporting take their titles from the session's naming scheme, and the rest
            // are literal. Map and Expense leave Route unset. Analytics is active if any of eight
            // sales or reporting flags is set: with only IsCoachingEnabled true it still shows.
            // Settings is active when either password or sync is enabled. Logout resolves the
            // authentication service from the app container at click time, not while the list is
            // built.
            return new List<NavigationItem>()
            {
                new ()
                {
                    // Each ViewModelNavigateTo collection lists view model types in a fixed order.
                    // For Dashboard that is FieldForceSelectionViewModel then DashboardViewModel,
                    // and Schedule inserts DateSelectionViewModel between the two. Reordering or
                    // dropping a type changes the sequence that entry supplies.
                    Id = 1,
                    Title = "Dashboard",
                    Route = "Dashboard",
                    Image = "analytics.png",
                    ImageForDark = "analytics_white.png",
                    Icon = "\uF201",
                    ViewModelNavigateTo = new System.Collections.ObjectModel.Collection<System.Type>() { typeof(FieldForceSelectionViewModel), typeof(DashboardViewModel) },
                    IsActive = _sessionService.Configuration.IsDashboardEnabled
                },
                new ()
                {
                    Id = 2,
                    Title = _sessionService.NamingScheme.TourPlanning,
                    Route = "Schedule",
                    Image = "analytics.png",
                    ImageForDark = "analytics_white.png",
                    Icon = "\uF333",
                    ViewModelNavigateTo = new System.Collections.ObjectModel.Collection<System.Type>()
                        { typeof(FieldForceSelectionViewModel), typeof(DateSelectionViewModel), typeof(ScheduleViewModel) },
                    IsActive = _sessionService.Configuration.IsScheduleEnabled
                },
                new ()
                {
                    Id = 3,
                    Title = _sessionService.NamingScheme.ScheduleReporting,
                    Route = "ScheduledReporting",
                    Image = "reportingClock.png",
                    ImageForDark = "reportingClock_white.png",
                    Icon = "\uF274",
                    ViewModelNavigateTo = new System.Collections.ObjectModel.Collection<System.Type>() { typeof(FieldForceSelectionViewModel), typeof(DoctorSelectionViewModel) },
                    IsActive = _sessionService.Configuration.IsScheduleReportingEnabled
                },
                new ()
                {
                    Id = 4,
                    Title = _sessionService.NamingScheme.UnScheduleReporting,
                    Route = "UnscheduledReporting",
                    Image = "reporting.png",
                    ImageForDark = "reporting_white.png",
                    Icon = "\uF334",
                    ViewModelNavigateTo = new System.Collections.ObjectModel.Collection<System.Type>() { typeof(FieldForceSelectionViewModel), typeof(DoctorSelectionViewModel) },
                    IsActive = _sessionService.Configuration.IsUnscheduleReportingEnabled
                },
                new ()
                {
                    Id = 5,
                    Title = "Customer Call Report",
                    Route = "Trade",
                    Image = "accounts.png",
                    ImageForDark = "accounts_white.png",
                    Icon = "\uF6A3",
                    ViewModelNavigateTo = new System.Collections.ObjectModel.Collection<System.Type>()
                        { typeof(FieldForceSelectionViewModel), typeof(DoctorSelectionViewModel), typeof(TradeItemSelectionViewModel) },
                    IsActive = _sessionService.Configuration.IsTradeEnabled
                },
                new ()
                {
                    Id = 6,
                    Title = _sessionService.NamingScheme.ExceptionReporting,
                    Route = "Exceptions",
                    Image = "exceptionCall.png",
                    ImageForDark = "exceptionCall_white.png",
                    Icon = "\uF321",
                    ViewModelNavigateTo = new System.Collections.ObjectModel.Collection<System.Type>() { typeof(ExceptionSelectionViewModel) },
                    IsActive = _sessionService.Configuration.IsExceptionEnabled
                },
                new ()
                {
                    Id = 7,
                    Title = "Unvisited List",
                    Route = "UnvisitedList",
                    Image = "reporting.png",
                    ImageForDark = "reporting_white.png",
                    Icon = "\uE073",
                    ViewModelNavigateTo = new System.Collections.ObjectModel.Collection<System.Type>() { typeof(FieldForceSelectionViewModel), typeof(UnvisitedViewModel) },
                    IsActive = _sessionService.Configuration.IsUnvisitedEnabled
                },
                new ()
                {
                    Id = 8,
                    Title = "Analytics",
                    Route = "Analytics",
                    Image = "analytics.png",
                    ImageForDark = "analytics_white.png",
                    Icon = "\uF643",
                    ViewModelNavigateTo = new System.Collections.ObjectModel.Collection<System.Type>() { typeof(AnalyticSelectionViewModel) },
                    IsActive =  _sessionService.Configuration.IsProductSaleEnabled ||
                                _sessionService.Configuration.IsCallReportingEnabled ||
                                _sessionService.Configuration.IsDoctorSummaryEnabled ||
                                _sessionService.Configuration.IsCoachingEnabled ||
                                _sessionService.Configuration.IsTopBrickSaleEnabled ||
                                _sessionService.Configuration.IsTopCustomerSaleEnabled ||
                                _sessionService.Configuration.IsBrandSaleEnabled ||
                                _sessionService.Configuration.IsTopDoctorSaleEnabled
                },
                new ()
                {
                    Id = 9,
                    Title = "Quiz",
                    Route = "Quiz",
                    Image = "quiz.png",
                    ImageForDark = "quiz_white.png",
                    Icon = "\uF737",
                    ViewModelNavigateTo = new System.Collections.ObjectModel.Collection<System.Type>() { typeof(QuizSelectionViewModel) },
                    IsActive = _sessionService.Configuration.IsQuizEnabled,
                },
                new ()
                {
                    Id = 10,
                    Title = "Notification",
                    Route = "Notification",
                    Image = "info.png",
                    ImageForDark = "info_white.png",
                    Icon = "\uF8FA",
                    ViewModelNavigateTo = new System.Collections.ObjectModel.Collection<System.Type>() { typeof(AppNotificationViewModel) },
                    IsActive = _sessionService.Configuration.IsNotificationEnabled
                },
                new ()
                {
                    Id = 11,
                    Title = "Map",
                    Image = "map.png",
                    ImageForDark = "map.png",
                    Icon = "\uF3C5",
                    ViewModelNavigateTo = new System.Collections.ObjectModel.Collection<System.Type>() { typeof(MapSelectionViewModel) },
                    IsActive = _sessionService.Configuration.IsGeoLocationEnabled,
                },
                new ()
                {
                    Id = 12,
                    Title = "Expense",
                    Image = "accounts.png",
                    ImageForDark = "accounts_white.png",
                    Icon = "\uF873",
                    ViewModelNavigateTo = new System.Collections.ObjectModel.Collection<System.Type>() { typeof(FieldForceSelectionViewModel), typeof(DateSelectionViewModel), typeof(ExpenseMainViewModel) },
                    IsActive = _sessionService.Configuration.IsExpenseEnabled
                },
                new ()
                {
                    Id = 13,
                    Title = "Management",
                    Route = "Management",
                    Image = "accounts.png",
                    ImageForDark = "accounts_white.png",
                    Icon = "\uF4FF",
                    ViewModelNavigateTo = new System.Collections.ObjectModel.Collection<System.Type>() { typeof(ManagementViewModel) },
                    IsActive = _sessionService.Configuration.IsDoctorManagementEnabled
                },
                new ()
                {
                    Id = 14,
                    Title = "Kpi",
                    Route = "Kpi",
                    Image = "accounts.png",
                    ImageForDark = "accounts_white.png",
                    Icon = "\uF080",
                    ViewModelNavigateTo = new System.Collections.ObjectModel.Collection<System.Type>() { typeof(FieldForceSelectionViewModel), typeof(DateSelectionViewModel), typeof(KeyPerformanceIndicatorViewModel) },
                    IsActive = _sessionService.Configuration.IsKPIEnabled
                },
                new ()
                {
                    Id = 15,
                    Title = "Settings",
                    Route = "Settings",
                    Image = "accounts.png",
                    ImageForDark = "accounts_white.png",
                    Icon = "\uF085",
                    ViewModelNavigateTo = new System.Collections.ObjectModel.Collection<System.Type>() { typeof(SettingViewModel) },
                    IsActive = _sessionService.Configuration.IsPasswordEnabled || _sessionService.Configuration.IsSyncEnabled
                },
                new ()
                {
                    Id = 16,
                    Title = "Logout",
                    Route = "Logout",
                    Image = "logout.png",
                    ImageForDark = "logout_white.png",
                    Icon = "\uF08B",
                    OnClicked = () => Bootstrap.AppContainer.Resolve<Contracts.Data.IAuthenticationService>().LogoutAsync(),
                    IsActive = true
                }
            };
        }
    }
}
