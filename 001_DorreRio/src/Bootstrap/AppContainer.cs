using Autofac;
using Autofac.Core;
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Repositories;
using DorreRio.Services;
using DorreRio.Services.Data;
using DorreRio.Services.Data.Trade;
using DorreRio.ViewModels;
using DorreRio.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using DorreRio.ViewModels.Trade;
using LanriZa.HttpClient;
using System.Text.Json;
using DorreRio.ViewModels.Setting;
using DorreRio.Services.General;
using DorreRio.ViewModels.Expense;
using DorreRio.Contracts.Repositories;
using DorreRio.ViewModels.Analytics;
using DorreRio.ViewModels.Schedule;
using DorreRio.Contracts.Repositories.Trade;
using DorreRio.Repositories.Trade;
using DorreRio.Converters;
using DorreRio.Converters.AutoMapper.ValueConverters;
using DorreRio.Repositories.Analytics;
using DorreRio.Repositories.Analytics.Trade;

namespace DorreRio.Bootstrap
{
    /// <summary>
    /// Static holder for the app-wide Autofac container. Initialize must run once at startup before
    /// any Resolve call, because every Resolve and ResolveOptional overload goes straight to
    /// _container.
    /// </summary>
    public static class AppContainer
    {
        /// <summary>
        /// Stays null until Initialize finishes Build. A Resolve call before then fails with a
        /// NullReferenceException, not an Autofac resolution error.
        /// </summary>
        static IContainer _container;

        public static void Initialize()
        {
            var builder = new ContainerBuilder();

            // This query is lazy. The assembly scan and Activator.CreateInstance run only when the
            // MapperConfiguration lambda enumerates it, which is on the first resolve of
            // MapperConfiguration or IMapper, not here. Every non-abstract Profile subclass in
            // this assembly needs a public parameterless constructor. An abstract subclass would
            // also be picked up, and Activator.CreateInstance would throw on it.
            var profiles = typeof(AppContainer)
                .Assembly
                .GetTypes()
                .Where(t => typeof(Profile).IsAssignableFrom(t))
                .Select(t => (Profile)Activator.CreateInstance(t));

            // SingleInstance, so the lambda and the profile scan run once for the life of the
            // container. Profile mistakes surface on the first mapper use, not during Initialize.
            builder.Register(c => new MapperConfiguration(cfg =>
            {
                foreach (var p in profiles)
                {
                    cfg.AddProfile(p);
                }
            })).AsSelf().SingleInstance();
            // InstancePerLifetimeScope. Resolved from the root container, this gives one shared
            // mapper. Resolved from a child scope, it gives one mapper per scope, all built from
            // the same singleton configuration.
            builder.Register(c =>
            {
                var v = c.Resolve<MapperConfiguration>();
                var context = c.Resolve<IComponentContext>();
                return v.CreateMapper(context.Resolve);
            }).As<IMapper>().InstancePerLifetimeScope();

            // Pages are registered only as their concrete type, without an interface. Each resolve
            // builds a new instance with a new graph of per-dependency view models and services.
            builder.RegisterType<DoctorAdditionPage>();
            builder.RegisterType<DoctorManagementPage>();
            builder.RegisterType<CustomerManagementPage>();
            builder.RegisterType<LoginPage>();
            builder.RegisterType<DoctorScheduleAdditionPage>();
            builder.RegisterType<MapPositionSelectPage>();
            builder.RegisterType<ImageViewPage>();
            builder.RegisterType<AppShell>();
            builder.RegisterType<AppShellMainPage>();
            builder.RegisterType<KeyPerformanceIndicatorPage>();

            //Schedule
            builder.RegisterType<ScheduleViewModel>();
            builder.RegisterType<ScheduleEditViewModel>();
            builder.RegisterType<ScheduleDoctorViewModel>();
            builder.RegisterType<ContactPointSelectionViewModel>();
            builder.RegisterType<DistanceSelectionViewModel>();
            builder.RegisterType<ScheduleDoctorSelectionViewModel>();
            //Analytics

            builder.RegisterType<AnalyticDoctorPlannedDateViewModel>();
            builder.RegisterType<TopCustomerSaleViewModel>();
            builder.RegisterType<TopBrickSaleViewModel>();
            builder.RegisterType<TopBrickProductSaleViewModel>();
            builder.RegisterType<AnalyticCustomerCallReportInstituteViewModel>();
            builder.RegisterType<AnalyticTradeOrderViewModel>(); 
            builder.RegisterType<AnalyticStockReportViewModel>();
            builder.RegisterType<AnalyticCustomerCallReportViewModel>();
            builder.RegisterType<CustomerSelectionForTradeStockReportViewModel>();
            builder.RegisterType<CustomerSelectionForTradeOrderViewModel>();

            builder.RegisterType<DoctorSelectionViewModel>();
            builder.RegisterType<MapSelectionViewModel>();
            builder.RegisterType<MapViewViewModel>();
            builder.RegisterType<QuizSelectionViewModel>();

            // SingleInstance, so this view model and any state it holds survive every navigation
            // to and from the password-change screen until the app exits.
            builder.RegisterType<SettingPasswordChangeViewModel>().SingleInstance();

            //Expense

            builder.RegisterType<ExpenseMainViewModel>();
            builder.RegisterType<ExpenseCreateViewModel>();
            builder.RegisterType<ExpenseMiscellaneousSelectionViewModel>();
            builder.RegisterType<ExpenseMiscImageTypeSelectionViewModel>();

            builder.RegisterType<SubCustomerSelectionViewModel>();
            builder.RegisterType<TradeItemSelectionViewModel>();
            builder.RegisterType<ProductSelectionForTPOSMReportViewModel>();
            builder.RegisterType<ProductSelectionForCompetitorReportViewModel>();
            builder.RegisterType<CompetitorProductAddViewModel>();
            builder.RegisterType<ProductSelectionForTradeOrderViewModel>();
            builder.RegisterType<TradeOrderAddViewModel>();
            builder.RegisterType<CustomerCallReportCreateViewModel>();
            builder.RegisterType<StockReportProductSelectionViewModel>();
            builder.RegisterType<StockReportCreateViewModel>();
            builder.RegisterType<CompetitorProductAddViewModel>();
            builder.RegisterType<PPOSMCreateViewModel>();
            builder.RegisterType<TPOSMCreateViewModel>();
            builder.RegisterType<TPOSMItemCreatePopupViewModel>();
            builder.RegisterType<CustomerSurveyViewModel>();
            builder.RegisterType<CustomerCallReportInstituteCreateViewModel>();
            builder.RegisterType<CallReportFeedbackCreateViewModel>();
            builder.RegisterType<TestPopupViewModel>();
            

            // Single shared shell view model. Anything that takes it as a dependency sees the same
            // instance and state.
            builder.RegisterType<AppShellViewModel>().SingleInstance();
            builder.RegisterType<AppShellMainPageViewModel>().SingleInstance();

            builder.RegisterType<AppShellMainPageViewModel>();
            builder.RegisterType<ManagementViewModel>();
            builder.RegisterType<DoctorManagementViewModel>();
            builder.RegisterType<DoctorAdditionViewModel>();
            builder.RegisterType<DoctorScheduleAdditionViewModel>();
            builder.RegisterType<ImageViewViewModel>();
            builder.RegisterType<LoginViewModel>();
            builder.RegisterType<ChemistExceptionViewModel>();
            builder.RegisterType<FMCGViewModel>();
            builder.RegisterType<ExceptionSelectionViewModel>();
            builder.RegisterType<NoteFormViewModel>();
            builder.RegisterType<ReportAdditionViewModel>();

            builder.RegisterType<DoctorSelectionViewModel>();
            builder.RegisterType<DateSelectionViewModel>();
            builder.RegisterType<AnalyticsFieldForceAttendanceViewModel>();
            builder.RegisterType<FieldForceSelectionViewModel>();

            builder.RegisterType<DoctorSummaryViewModel>();
            builder.RegisterType<AnalyticCallReportFeedBackViewModel>();
            builder.RegisterType<AnalyticReportedProductViewModel>();
            builder.RegisterType<DoctorSummaryDetailViewModel>();
            builder.RegisterType<AnalyticReportedDoctorViewModel>();
            builder.RegisterType<ProductViewModel>();
            builder.RegisterType<QuizViewModel>();
            builder.RegisterType<AnalyticReportedDoctorDetailViewModel>();
            builder.RegisterType<ProductSaleViewModel>();
            builder.RegisterType<ProductSaleByFieldForceViewModel>();
            builder.RegisterType<AnalyticSelectionViewModel>();
            builder.RegisterType<MapPositionSelectViewModel>();
            builder.RegisterType<AppNotificationViewModel>();
            builder.RegisterType<PdfViewModel>();
            builder.RegisterType<UnvisitedViewModel>();
            builder.RegisterType<VideoViewModel>();
            builder.RegisterType<BrandSaleViewModel>();
            builder.RegisterType<SettingSynchronizationViewModel>();
            builder.RegisterType<SettingViewModel>();
            builder.RegisterType<AnalyticDoctorPlannedViewModel>();
            builder.RegisterType<DashboardViewModel>();
            builder.RegisterType<ExceptionSelectionViewModel>();
            builder.RegisterType<KeyPerformanceIndicatorViewModel>();
            builder.RegisterType<KeyPerformanceIndicatorValuePopupViewModel>();
            builder.RegisterType<CustomerCallReportCreateViewModel>();
            builder.RegisterType<CustomerCallReportInstituteCreateViewModel>();
            builder.RegisterType<SeniorAccompaniedSelectionViewModel>();

            // One instance for the app's lifetime, shared by every consumer that asks for it.
            builder.RegisterType<SynchronizationServiceDateTimeService>().SingleInstance();

            // Registered only as ILoggerService. Constructors must ask for the interface, because
            // resolving DebugLoggerService directly fails.
            builder.RegisterType<DebugLoggerService>()
                .As<ILoggerService>();

            builder.RegisterType<AuthenticationService>()
                .As<IAuthenticationService>();

            builder.RegisterType<ScheduleService>()
                .As<IScheduleService>();

            builder.RegisterType<ContactPointService>()
                .As<IContactPointService>();

            builder.RegisterType<DistanceService>()
                .As<IDistanceService>();

            builder.RegisterType<ExceptionService>()
                .As<IExceptionService>();

            builder.RegisterType<ExpenseService>()
                .As<IExpenseService>();

            builder.RegisterType<MiscellaneousHeadService>()
                .As<IMiscellaneousHeadService>();

            // Registered without an interface, so consumers must depend on NavigationDataServices
            // itself. Each resolve gets a fresh instance, so data set on one instance is not
            // visible through another.
            builder.RegisterType<NavigationDataServices>();

            builder.RegisterType<CallReportFeedbackService>().As<ICallReportFeedbackService>();

            builder.RegisterType<AnalyticTradeStockReportReportService>().As<IAnaylticTradeStockReportService>();
            builder.RegisterType<AnalyticTradeOrderService>().As<IAnalyticTradeOrderService>();
            builder.RegisterType<TPOSMPPOSMTypeService>().As<ITPOSMPPOSMTypeService>();
            builder.RegisterType<AnalyticCustomerCallReportService>().As<IAnalyticCustomerCallReportService>();
            builder.RegisterType<TradeOrderService>().As<ITradeOrderService>();
            builder.RegisterType<TradeCustomerCallReportService>().As<ITradeCustomerCallReportService>();
            builder.RegisterType<TradeStockReportService>().As<ITradeStockReportService>();
            builder.RegisterType<TradeTPOSMReportService>().As<ITradeTPOSMReportService>();
            builder.RegisterType<TradePPOSMCustomerService>().As<ITradePPOSMCustomerService>();
            builder.RegisterType<TradeCompetitorService>().As<ITradeCompetitorService>();
            builder.RegisterType<TradeCustomerSurveyService>().As<ITradeCustomerSurveyService>();
            builder.RegisterType<TradeCustomerCallReportInstituteService>().As<ITradeCustomerCallReportInstituteService>();
            builder.RegisterType<InstituteCustomerDepartmentPersonService>().As<IInstituteCustomerDepartmentPersonService>();
            builder.RegisterType<AnalyticCustomerCallReportInstituteService>().As<IAnalyticCustomerCallReportInstituteService>();
            builder.RegisterType<SubCustomerService>().As<ISubCustomerService>();
            builder.RegisterType<CustomerProjectService>().As<ICustomerProjectService>();

            // The database, settings, session and navigation services are singletons, so
            // per-dependency view models and repositories all share one instance of each. Any
            // state they hold is global to the app.
            builder.RegisterType<DatabaseService>().As<IDatabaseService>().SingleInstance();

            builder.RegisterType<SettingsService>().As<ISettingsService>().SingleInstance();

            builder.RegisterType<SessionService>().As<ISessionService>().SingleInstance();

            builder.RegisterType<NavigationService>().As<INavigationService>().SingleInstance();

            builder.RegisterType<AppTimeManagementService>().SingleInstance();

            builder.RegisterType<FilePathService>().As<IFilePathService>();
            builder.RegisterType<DialogService>().As<IDialogService>();
            builder.RegisterType<PermissionService>().As<IPermissionService>();
            builder.RegisterType<CameraService>().As<ICameraService>();
            // These are concrete registrations with no interface and no lifetime given, so each
            // dependency gets a new instance. AppNotificationServices is the exception and is
            // shared.
            builder.RegisterType<UserServices>();
            builder.RegisterType<RestClient>();
            builder.RegisterType<GeoLocationService>();
            builder.RegisterType<BandwidthServices>();
            builder.RegisterType<DoctorSummaryServices>();
            builder.RegisterType<QuizServices>();
            builder.RegisterType<AppNotificationServices>().SingleInstance();
            builder.RegisterType<DoctorServices>();
            builder.RegisterType<FieldForceServices>();
            builder.RegisterType<VideoServices>();
            builder.RegisterType<VisitTypeService>().As<IVisitTypeService>();
            builder.RegisterType<ProductService>().As<IProductService>();

            // One HttpClientService for the whole app. Its options callback runs when the
            // singleton is first created.
            builder.Register(c => new HttpClientService(opts =>
            {
                // Enums go to and from JSON as camel-cased names rather than numbers. A member
                // named OrderPlaced, for example, is written as "orderPlaced". Renaming an enum
                // member changes what is sent and what can be read back.
                var converters = new List<JsonConverter>()
                {
                    new JsonStringEnumConverter(JsonNamingPolicy.CamelCase),
                };
                converters.ForEach(opts.JsonOptions.Converters.Add);
            })).As<IHttpClientService>().SingleInstance();

            // OnActivating runs Initialize on the new instance before it is returned or injected
            // anywhere. Because of SingleInstance, that happens once, on the first resolve of
            // ISynchronizationService.
            builder.RegisterType<SynchronizationService>()
                .OnActivating(e =>
                {
                    e.Instance.Initialize();
                }).As<ISynchronizationService>()
                .SingleInstance();

            // Repositories are instance-per-dependency. Two services that both take the same
            // repository interface each receive their own instance.
            builder.RegisterType<CallReportFeedbackRepository>()
                .As<ICallReportFeedbackRepository>();

            builder.RegisterType<CallReportFeedbackListValueRepository>()
                .As<ICallReportFeedbackListValueRepository>();

            builder.RegisterType<AnalyticTradeOrderRepository>()
                .As<IAnalyticTradeOrderRepository>();

            builder.RegisterType<AnalyticTradeStockReportRepository>()
                .As<IAnalyticTradeStockReportRepository>();

            builder.RegisterType<TPOSMPPOSMTypeRepository>()
                .As<ITPOSMPPOSMTypeRepository>();

            builder.RegisterType<AnalyticCustomerCallReportRepository>()
                .As<IAnalyticCustomerCallReportRepository>();

            builder.RegisterType<TradeOrderRepository>()
                .As<ITradeOrderRepository>();
            builder.RegisterType<TradeCustomerCallReportRepository>()
                .As<ITradeCustomerCallReportRepository>();
            builder.RegisterType<TradeStockReportRepository>()
                .As<ITradeStockReportRepository>();

            builder.RegisterType<TradeTPOSMCustomerReportRepository>()
                .As<ITradeTPOSMCustomerReportRepository>();

            builder.RegisterType<TradeTPOSMCustomerProductReportRepository>()
                .As<ITradeTPOSMCustomerProductReportRepository>();

            builder.RegisterType<TradePPOSMCustomerRepository>()
                .As<ITradePPOSMCustomerRepository>();

            builder.RegisterType<TradeCompetitorRepository>()
                .As<ITradeCompetitorRepository>();

            builder.RegisterType<TradeCompetitorProductRepository>()
                .As<ITradeCompetitorProductRepository>();

            builder.RegisterType<TradeCustomerSurveyRepository>()
                .As<ITradeCustomerSurveyRepository>();

            builder.RegisterType<TradeCustomerCallReportInstituteRepository>()
                .As<ITradeCustomerCallReportInstituteRepository>();

            builder.RegisterType<TradeCustomerCallReportInstituteProductRepository>()
                .As<ITradeCustomerCallReportInstituteProductRepository>();
            builder.RegisterType<InstituteCustomerDepartmentPersonRepository>()
                .As<IInstituteCustomerDepartmentPersonRepository>();
            builder.RegisterType<AnalyticCustomerCallReportInstituteRepository>()
                .As<IAnalyticCustomerCallReportInstituteRepository>();

            builder.RegisterType<SubCustomerRepository>()
                .As<ISubCustomerRepository>();

            builder.RegisterType<CustomerProjectRepository>()
                .As<ICustomerProjectRepository>();

            builder.RegisterType<TopBrandCustomerSaleRepository>()
                .As<ITopBrandCustomerSaleRepository>();
            builder.RegisterType<DoctorManagementRepository>()
                .As<IDoctorManagementRepository>();
            builder.RegisterType<DoctorScheduleDayRepository>()
                .As<IDoctorScheduleDayRepository>();
            builder.RegisterType<DoctorSpecialtyRepository>()
                .As<IDoctorSpecialtyRepository>();
            builder.RegisterType<DoctorCityRepository>()
                .As<IDoctorCityRepository>();
            builder.RegisterType<DoctorDesignationRepository>()
                .As<IDoctorDesignationRepository>();
            builder.RegisterType<DoctorQualificationRepository>()
                .As<IDoctorQualificationRepository>();
            builder.RegisterType<DoctorClassRepository>()
                .As<IDoctorClassRepository>();
            builder.RegisterType<DoctorStyleRepository>()
                .As<IDoctorStyleRepository>();
            builder.RegisterType<DoctorWeightageRepository>()
                .As<IDoctorWeightageRepository>();
            builder.RegisterType<DoctorPracticeTypeRepository>()
                .As<IDoctorPracticeTypeRepository>();
            builder.RegisterType<DoctorAdditionRepository>()
                .As<IDoctorAdditionRepository>();
            builder.RegisterType<LoginLogRepository>()
                .As<ILoginLogRepository>();
            builder.RegisterType<ServerTimeRepository>()
                .As<IServerTimeRepository>();
            builder.RegisterType<ChemistExceptionRepository>()
                .As<IChemistExceptionRepository>();
            builder.RegisterType<FMCGRepository>()
                .As<IFMCGRepository>();
            builder.RegisterType<ExceptionNoteRepository>()
                .As<IExceptionNoteRepository>();
            builder.RegisterType<ScheduleDoctorRepository>()
                .As<IScheduleDoctorRepository>();
            builder.RegisterType<DoctorRepository>()
                .As<IDoctorRepository>();
            builder.RegisterType<ScheduleRepository>()
                .As<IScheduleRepository>();
            builder.RegisterType<VisitPurposeRepository>()
                .As<IVisitPurposeRepository>();
            builder.RegisterType<AuthenticationRepository>()
                .As<IAuthenticationRepository>();
            builder.RegisterType<AcademicRepository>()
                .As<IAcademicRepository>();
            builder.RegisterType<BandwidthConsumptionRepository>()
                .As<IBandwidthConsumptionRepository>();
            builder.RegisterType<DistanceRepository>()
                .As<IDistanceRepository>();
            builder.RegisterType<DoctorCallReportRepository>()
                .As<IDoctorCallReportRepository>();
            builder.RegisterType<FieldForceRepository>()
                .As<IFieldForceRepository>();
            builder.RegisterType<PdfMediaRepository>()
                .As<IPdfMediaRepository>();
            builder.RegisterType<AppNotificationRepository>()
                .As<IAppNotificationRepository>();
            builder.RegisterType<ProductSaleRepository>()
                .As<IProductSaleRepository>();
            builder.RegisterType<DashboardAnalyticRepository>()
                .As<IDashboardAnalyticRepository>();
            builder.RegisterType<FieldForceLocationRepository>()
                .As<IFieldForceLocationRepository>();
            builder.RegisterType<QuizRepository>()
                .As<IQuizRepository>();
            builder.RegisterType<RemarkRepository>()
                .As<IRemarkRepository>();
            builder.RegisterType<DoctorCallReportRepository>()
                .As<IDoctorCallReportRepository>();
            builder.RegisterType<SeniorAccompaniedRepository>()
                .As<ISeniorAccompaniedRepository>();
            builder.RegisterType<VisitTypeRepository>()
                .As<IVisitTypeRepository>();

            builder.RegisterType<ProductRepository>()
                .As<IProductRepository>();

            builder.RegisterType<GimmickRepository>()
                .As<IGimmickRepository>();

            builder.RegisterType<NavigationRepository>()
                .As<INavigationRepository>();

            builder.RegisterType<ContactPointRepository>()
                .As<IContactPointRepository>();

            builder.RegisterType<SynchronizationDetailRepository>()
                .As<ISynchronizationDetailRepository>();

            builder.RegisterType<ExceptionRepository>()
                .As<IExceptionRepository>();

            builder.RegisterType<MiscellaneousHeadRepository>()
                .As<IMiscellaneousHeadRepository>();

            #region Converters
            // These converters are registered by concrete type so the container can build them
            // with constructor dependencies; the mapper gets them through this container.
            builder.RegisterType<StringToIntConverter>();
            builder.RegisterType<StringToDateTimeConverter>();
            builder.RegisterType<DoubleToStringConverter>();
            builder.RegisterType<StringToDoubleConverter>();
            builder.RegisterType<DateTimeToStringConverter>();

            builder.RegisterType<ScheduleDoctorResponseToIEnumerableScheduleDoctorDtoConverter>();
            builder.RegisterType<ScheduleDoctorResponseToIEnumerableScheduleDoctorEntityConverter>();
            builder.RegisterType<IEnumerableScheduleDoctorEntityToScheduleDoctorRequestConverter>();
            builder.RegisterType<TopBrickSaleEntitiesToTopBrickSaleDtoConverter>();
            builder.RegisterType<TopCustomerSaleEntitiesToTopCustomerSaleDtosConverter>();
            builder.RegisterType<DashboardAnalyticEntityToTopBrickSaleTsoAnalyticDtoConverter>();
            builder.RegisterType<DashboardAnalyticEntityToTopCustomerSaleAnalyticDtoConverter>();
            #endregion
            // Build freezes the registrations. Nothing can be added after this point, and calling
            // Initialize again replaces the container and every singleton held in it.
            _container = builder.Build();
        }

        /// <summary>
        /// Throws if the type is not registered or one of its dependencies cannot be built. Use
        /// ResolveOptional when a missing registration should give null instead.
        /// </summary>
        public static object Resolve(Type typeName)
        {
            return _container.Resolve(typeName);
        }
        /// <summary>
        /// Loose arguments are turned into typed parameters by GetParameterList. With a single
        /// argument that is already an IEnumerable&lt;TypedParameter&gt; or
        /// IEnumerable&lt;NamedParameter&gt;, C# overload resolution picks the more specific
        /// overload below instead.
        /// </summary>
        public static object Resolve(Type typeName, params object[] parameters)
        {
            return _container.Resolve(typeName, GetParameterList(parameters));
        }
        public static object Resolve(Type typeName, IEnumerable<TypedParameter> parameters)
        {
            return _container.Resolve(typeName, parameters);
        }

        /// <summary>
        /// NamedParameter matches constructor parameters by name. Renaming a constructor parameter
        /// silently stops the match.
        /// </summary>
        public static object Resolve(Type typeName, IEnumerable<NamedParameter> parameters)
        {
            return _container.Resolve(typeName, parameters);
        }

        /// <summary>
        /// The class constraint only restricts the generic argument. Lifetime still follows the
        /// registration, so a SingleInstance type comes back as the same object on every call.
        /// </summary>
        public static TService Resolve<TService>() where TService : class
        {
            return _container.Resolve<TService>();
        }
        public static TService Resolve<TService>(params object[] parameters) where TService : class
        {
            return _container.Resolve<TService>(GetParameterList(parameters));
        }
        public static TService Resolve<TService>(IEnumerable<TypedParameter> parameters) where TService : class
        {
            return _container.Resolve<TService>(parameters);
        }

        public static TService Resolve<TService>(IEnumerable<NamedParameter> parameters) where TService : class
        {
            return _container.Resolve<TService>(parameters);
        }

        /// <summary>
        /// Returns null when the type is not registered. It still throws when the type is
        /// registered but one of its dependencies cannot be resolved.
        /// </summary>
        public static object ResolveOptional(Type typeName)
        {
            return _container.ResolveOptional(typeName);
        }
        public static object ResolveOptional(Type typeName, params object[] parameters)
        {
            return _container.ResolveOptional(typeName, GetParameterList(parameters));
        }
        public static TService ResolveOptional<TService>() where TService : class
        {
            return _container.ResolveOptional<TService>();
        }
        public static TService ResolveOptional<TService>(params object[] parameters) where TService : class
        {
            return _container.ResolveOptional<TService>(GetParameterList(parameters));
        }

        /// <summary>
        /// Null arguments are dropped, because their type cannot be taken from GetType. Each
        /// remaining value becomes a TypedParameter keyed on its runtime type. For example, ("abc",
        /// null, 5) yields two parameters, one of type string and one of type int. A TypedParameter
        /// matches a constructor parameter of exactly that type. A derived-class argument therefore
        /// does not fill a base-class or interface parameter and is left to the container instead.
        /// The list is materialised with ToList so it is enumerated only once.
        /// </summary>
        static IEnumerable<Parameter> GetParameterList(params object[] parameters)
        {
            return parameters
                .Where(p => p != null)
                .Select(x => new TypedParameter(x.GetType(), x))
                .ToList();
        }
    }
}
