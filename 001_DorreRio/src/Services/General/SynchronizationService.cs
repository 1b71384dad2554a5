/*
 * Pulls server data for many local entity types into the app's database, one registered
 * configuration per type. Initialize fills _registeredServices with a SynchronizationOptions per
 * entity type, and it must run before any sync call, since an unregistered type makes
 * SyncServiceAsync throw. SyncServiceAsync builds a dynamic request from the type's OnRequesting
 * hook plus its stored last sync time, and InternalSyncServiceAsync fetches each page, optionally
 * reshapes it through OnSynchronizing, maps it with AutoMapper, stamps user and time fields, saves
 * it and records the sync time. RunIntervalSynchronizationAsync repeats a configuration-dependent
 * set of these syncs concurrently every 300 seconds until cancelled or until a sync throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Entities.Analytics.Trade;
using DorreRio.Entities.Base;
using DorreRio.Entities.Schedule;
using DorreRio.Entities.Trade;
using DorreRio.Exceptions;
using DorreRio.Extensions;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Response;
using DorreRio.Models.Response.Feedback;
using DorreRio.Models.Response.Trade;
using Microsoft.AppCenter.Crashes;
using SQLite;
using LanriZa.HttpClient;
using HttpMethod = DorreRio.Enums.HttpMethod;

namespace DorreRio.Services.General;

public class SynchronizationService : ISynchronizationService
{
    /// <summary>
    /// Only stores the dependencies; no service is registered until Initialize is called.
    /// </summary>
    public SynchronizationService(ISynchronizationDetailRepository synchronizationDetailRepository,
        ISessionService sessionService,
        AppTimeManagementService timeManagementService, IMapper mapper, IDatabaseService databaseService,
        IHttpClientService httpClientService)
    {
        _synchronizationDetailRepository = synchronizationDetailRepository;
        _sessionService = sessionService;
        _timeManagementService = timeManagementService;
        _mapper = mapper;
        _databaseService = databaseService;
        _httpClientService = httpClientService;
    }

    /// <summary>
    /// Registers every entity type this class can sync, each with its endpoint, time column,
    /// request builder and optional hooks. A second call on the same instance throws at the first
    /// type, because RegisterService rejects duplicate keys.
    /// </summary>
    public void Initialize( )
    {
        // Shared request builder: each call returns a new ExpandoObject, so the LastUpdatedAt and
        // paging fields SyncServiceAsync adds to one request never carry over to the next. It
        // throws when no user is signed in. Its keys are LevelCode and UserEmail, unlike the
        // UserLevelCode and UserEmailAddress keys the custom builders below send.
        Func<object> defaultOnRequesting = ( ) =>
        {
            var currentUser = _sessionService.CurrentUser;
            if( currentUser == null )
                throw new Exception( "Current user is null" );

            dynamic expando = new ExpandoObject( );
            expando.LevelCode = currentUser.LevelCode;
            expando.UserEmail = currentUser.EmailAddress;

            return expando;
        };
        // No OnSynchronizing hook, so the deserialized response list is mapped straight to a List
        // of this entity; AddCurrentLoginUserId then stamps AppUserId, CreatedAt and UpdatedAt on
        // each mapped item.
        RegisterService<AnalyticCustomerCallReportEntity, IEnumerable<AnalyticCustomerCallReportResponse>>(opts =>
        {
            opts.HttpMethod = HttpMethod.Get;
            opts.UseNewApi = true;
            opts.AddCurrentLoginUserId = true;
            opts.TimeColumnName = "AnalyticCustomerCallReport";
            opts.ApiEndpoint = "trade/customerCallReport";
            opts.OnRequesting = defaultOnRequesting;
        } );
        RegisterService<AnalyticCustomerCallReportInstituteEntity,
            IEnumerable<AnalyticCustomerCallReportInstituteResponse>>(opts =>
        {
            opts.HttpMethod = HttpMethod.Get;
            opts.UseNewApi = true;
            opts.AddCurrentLoginUserId = true;
            opts.TimeColumnName = "AnalyticCustomerCallReportInstitute";
            opts.ApiEndpoint = "institutecustomer";
            // Same as the shared builder except for the key names, which this endpoint receives as
            // UserLevelCode and UserEmailAddress.
            opts.OnRequesting = ( ) =>
            {
                var currentUser = _sessionService.CurrentUser;
                if( currentUser == null )
                    throw new Exception( "Current user is null" );

                dynamic expando = new ExpandoObject( );
                expando.UserLevelCode = currentUser.LevelCode;
                expando.UserEmailAddress = currentUser.EmailAddress;

                return expando;
            };
            // Select is lazy, so the mapping and the CurrentUser read run only when
            // InternalSyncServiceAsync enumerates the result, first in its emptiness check and
            // again when GetMappedObjectAsync maps the sequence into a List of this entity.
            opts.OnSynchronizing = async( responseObject ) =>
            {
                var responseList = ( IEnumerable<AnalyticCustomerCallReportInstituteResponse> )responseObject;
                return responseList.Select( r =>
                {
                    var entity = _mapper.Map<AnalyticCustomerCallReportInstituteEntity>( r );
                    entity.AppUserId = _sessionService.CurrentUser.AppUserId;

                    return entity;
                } );
            };
        } );
        // Same shape as the registration above: custom key names, a hook that maps each response
        // and sets AppUserId, and AddCurrentLoginUserId stamping the final mapped list again.
        RegisterService<InstituteCustomerDepartmentPersonEntity, IEnumerable<InstituteCustomerDepartmentPersonResponse>>(
            opts =>
            {
                opts.HttpMethod = HttpMethod.Get;
                opts.UseNewApi = true;
                opts.AddCurrentLoginUserId = true;
                opts.TimeColumnName = "InstituteCustomerDepartmentPerson";
                opts.ApiEndpoint = "institutecustomer/departmentwithperson";
                opts.OnRequesting = ( ) =>
                {
                    var currentUser = _sessionService.CurrentUser;
                    if( currentUser == null )
                        throw new Exception( "Current user is null" );

                    dynamic expando = new ExpandoObject( );
                    expando.UserLevelCode = currentUser.LevelCode;
                    expando.UserEmailAddress = currentUser.EmailAddress;

                    return expando;
                };
                opts.OnSynchronizing = async( responseObject ) =>
                {
                    var responseList = ( IEnumerable<InstituteCustomerDepartmentPersonResponse> )responseObject;
                    return responseList.Select( r =>
                    {
                        var entity = _mapper.Map<InstituteCustomerDepartmentPersonEntity>( r );
                        entity.AppUserId = _sessionService.CurrentUser.AppUserId;

                        return entity;
                    } );
                };
            } );
        // Sub-customers follow the same pattern; not paged, so one successful response ends each
        // sync.
        RegisterService<SubCustomerEntity, IEnumerable<SubCustomerResponse>>( opts =>
        {
            opts.HttpMethod = HttpMethod.Get;
            opts.UseNewApi = true;
            opts.AddCurrentLoginUserId = true;
            opts.TimeColumnName = "SubCustomer";
            opts.ApiEndpoint = "customer/subcustomer";
            opts.OnRequesting = ( ) =>
            {
                var currentUser = _sessionService.CurrentUser;
                if( currentUser == null )
                    throw new Exception( "Current user is null" );

                dynamic expando = new ExpandoObject( );
                expando.UserLevelCode = currentUser.LevelCode;
                expando.UserEmailAddress = currentUser.EmailAddress;

                return expando;
            };
            opts.OnSynchronizing = async( responseObject ) =>
            {
                var responseList = ( IEnumerable<SubCustomerResponse> )responseObject;
                return responseList.Select( r =>
                {
                    var entity = _mapper.Map<SubCustomerEntity>( r );
                    entity.AppUserId = _sessionService.CurrentUser.AppUserId;

                    return entity;
                } );
            };
        } );
        // Customer projects follow the same pattern and are fetched in a single request per sync.
        RegisterService<CustomerProjectEntity, IEnumerable<CustomerProjectResponse>>( opts =>
        {
            opts.HttpMethod = HttpMethod.Get;
            opts.UseNewApi = true;
            opts.AddCurrentLoginUserId = true;
            opts.TimeColumnName = "CustomerProject";
            opts.ApiEndpoint = "institutecustomer/customerproject";
            opts.OnRequesting = ( ) =>
            {
                var currentUser = _sessionService.CurrentUser;
                if( currentUser == null )
                    throw new Exception( "Current user is null" );

                dynamic expando = new ExpandoObject( );
                expando.UserLevelCode = currentUser.LevelCode;
                expando.UserEmailAddress = currentUser.EmailAddress;

                return expando;
            };
            opts.OnSynchronizing = async( responseObject ) =>
            {
                var responseList = ( IEnumerable<CustomerProjectResponse> )responseObject;
                return responseList.Select( r =>
                {
                    var entity = _mapper.Map<CustomerProjectEntity>( r );
                    entity.AppUserId = _sessionService.CurrentUser.AppUserId;

                    return entity;
                } );
            };
        } );
        // Trade orders use the shared builder and direct mapping, with user and time fields
        // stamped after mapping.
        RegisterService<AnalyticTradeOrderEntity, IEnumerable<AnalyticTradeOrderResponse>>( opts =>
        {
            opts.HttpMethod = HttpMethod.Get;
            opts.UseNewApi = true;
            opts.AddCurrentLoginUserId = true;
            opts.TimeColumnName = "AnalyticTradeOrder";
            opts.ApiEndpoint = "trade/order";
            opts.OnRequesting = defaultOnRequesting;
        } );
        RegisterService<AnalyticTradeStockReportEntity, IEnumerable<AnalyticStockReportResponse>>( opts =>
        {
            opts.HttpMethod = HttpMethod.Get;
            opts.UseNewApi = true;
            opts.AddCurrentLoginUserId = true;
            opts.TimeColumnName = "AnalyticStockReport";
            opts.ApiEndpoint = "trade/stockreport";
            opts.OnRequesting = defaultOnRequesting;
        } );
        // Uses the shared builder; the entity and endpoint name are kept exactly as the server and
        // local table expect them.
        RegisterService<TPOSMPPOSMTypeEntity, IEnumerable<TPOSMPPOSMTypeResponse>>( opts =>
        {
            opts.HttpMethod = HttpMethod.Get;
            opts.UseNewApi = true;
            opts.AddCurrentLoginUserId = true;
            opts.TimeColumnName = "TPOSMPPOSMType";
            opts.ApiEndpoint = "trade/TPOSMPPOSMType";
            opts.OnRequesting = defaultOnRequesting;
        } );
        // HttpMethod and UseNewApi are left at the SynchronizationOptions defaults. Fetched in
        // pages of 100, so SyncServiceAsync adds PageNumber 1 and PageSize 100 to the request and
        // paging continues until an empty page.
        RegisterService<AnalyticDoctorCallReportEntity, IEnumerable<AnalyticDoctorCallReportResponse>>( opts =>
        {
            opts.TimeColumnName = "AnalyticDoctorCallReport";
            opts.ApiEndpoint = "sms_logs/doctor_call_report";
            opts.OnRequesting = defaultOnRequesting;
            opts.UsePagination( p => { p.PageSize = 100; } );
            // Runs after each page is saved and its sync time stored. It passes the GUIDs of that
            // page's entities to the repository's DeleteDoctorCallReportAsync, so what gets
            // removed is decided by that repository; the Any check skips the call for a page with
            // no entities.
            opts.OnSynchronizedAsync = async( entities ) =>
            {
                var entityList = ( IEnumerable<AnalyticDoctorCallReportEntity> )entities;
                if( !entityList.Any( ) )
                    return;

                var repository = AppContainer.Resolve<IDoctorCallReportRepository>( );
                await repository.DeleteDoctorCallReportAsync( entityList
                    .Select( r => r.AnalyticDoctorCallReportGuid ) );
            };
        } );
        // Paged in hundreds. The hook sets AppUserId on each entity it produces;
        // AddCurrentLoginUserId is off here, so no later step in this class stamps AppUserId,
        // CreatedAt or UpdatedAt.
        RegisterService<DoctorEntity, IEnumerable<DoctorResponse>>( opts =>
        {
            opts.TimeColumnName = "doctors";
            opts.ApiEndpoint = "doctor/get_doctors";
            opts.OnRequesting = defaultOnRequesting;
            opts.PurgeTableOnSynchronized( );
            opts.UsePagination( p => { p.PageSize = 100; } );
            opts.OnSynchronizing = async( responseObject ) =>
            {
                var responseList = ( IEnumerable<DoctorResponse> )responseObject;
                return responseList.Select( r =>
                {
                    var entity = _mapper.Map<DoctorEntity>( r );
                    entity.AppUserId = _sessionService.CurrentUser.AppUserId;

                    return entity;
                } );
            };
        } );
        // Visit types: paged, with the hook supplying AppUserId; synced only when scheduling is
        // enabled.
        RegisterService<VisitTypeEntity, IEnumerable<VisitTypeResponse>>( opts =>
        {
            opts.TimeColumnName = "VisitType";
            opts.ApiEndpoint = "schedule/get_visit_types";
            opts.OnRequesting = defaultOnRequesting;
            opts.PurgeTableOnSynchronized( );
            opts.UsePagination( p => { p.PageSize = 100; } );
            opts.OnSynchronizing = async( responseObject ) =>
            {
                var responseList = ( IEnumerable<VisitTypeResponse> )responseObject;
                return responseList.Select( r =>
                {
                    var entity = _mapper.Map<VisitTypeEntity>( r );
                    entity.AppUserId = _sessionService.CurrentUser.AppUserId;

                    return entity;
                } );
            };
        } );
        // No hook and no AddCurrentLoginUserId, so rows are mapped straight from the response and
        // nothing in this class sets AppUserId on them.
        RegisterService<VisitPurposeEntity, IEnumerable<VisitPurposeResponse>>( opts =>
        {
            opts.TimeColumnName = "VisitPurpose";
            opts.ApiEndpoint = "purpose_of_visits/get_purpose_of_visits";
            opts.OnRequesting = defaultOnRequesting;
            opts.PurgeTableOnSynchronized( );
            opts.UsePagination( p => { p.PageSize = 100; } );
        } );
        // Distances: paged, with the hook setting AppUserId on each mapped entity.
        RegisterService<DistanceEntity, IEnumerable<DistanceResponse>>( opts =>
        {
            opts.TimeColumnName = "Distance";
            opts.ApiEndpoint = "schedule/get_distances";
            opts.OnRequesting = defaultOnRequesting;
            opts.PurgeTableOnSynchronized( );
            opts.UsePagination( p => { p.PageSize = 100; } );
            opts.OnSynchronizing = async( responseObject ) =>
            {
                var responseList = ( IEnumerable<DistanceResponse> )responseObject;
                return responseList.Select( r =>
                {
                    var entity = _mapper.Map<DistanceEntity>( r );
                    entity.AppUserId = _sessionService.CurrentUser.AppUserId;

                    return entity;
                } );
            };
        } );
        // Same paged pattern as Distance, for the endpoint doctor/get_sa.
        RegisterService<SeniorAccompaniedEntity, IEnumerable<SeniorAccompaniedResponse>>( opts =>
        {
            opts.TimeColumnName = "SeniorAccompanied";
            opts.ApiEndpoint = "doctor/get_sa";
            opts.OnRequesting = defaultOnRequesting;
            opts.PurgeTableOnSynchronized( );
            opts.UsePagination( p => { p.PageSize = 100; } );
            opts.OnSynchronizing = async( responseObject ) =>
            {
                var responseList = ( IEnumerable<SeniorAccompaniedResponse> )responseObject;
                return responseList.Select( r =>
                {
                    var entity = _mapper.Map<SeniorAccompaniedEntity>( r );
                    entity.AppUserId = _sessionService.CurrentUser.AppUserId;

                    return entity;
                } );
            };
        } );
        // Like VisitPurpose, mapped with no hook and no user stamping; synced only when
        // geolocation is enabled.
        RegisterService<FieldForceLocationEntity, IEnumerable<FieldForceLocationResponse>>( opts =>
        {
            opts.TimeColumnName = "FFLocation";
            opts.ApiEndpoint = "field_force/get_field_force_location";
            opts.OnRequesting = defaultOnRequesting;
            opts.PurgeTableOnSynchronized( );
            opts.UsePagination( p => { p.PageSize = 100; } );
        } );
        // Remarks: paged, with AppUserId set in the hook.
        RegisterService<RemarkEntity, IEnumerable<RemarkResponse>>( opts =>
        {
            opts.TimeColumnName = "Remarks";
            opts.ApiEndpoint = "smsList/get_remarks";
            opts.OnRequesting = defaultOnRequesting;
            opts.PurgeTableOnSynchronized( );
            opts.UsePagination( p => { p.PageSize = 100; } );
            opts.OnSynchronizing = async( responseObject ) =>
            {
                var responseList = ( IEnumerable<RemarkResponse> )responseObject;
                return responseList.Select( r =>
                {
                    var entity = _mapper.Map<RemarkEntity>( r );
                    entity.AppUserId = _sessionService.CurrentUser.AppUserId;

                    return entity;
                } );
            };
        } );
        // Uses both the hook and AddCurrentLoginUserId, so AppUserId is set in the hook and set
        // again, together with CreatedAt and UpdatedAt, after the final mapping.
        RegisterService<ProductEntity, IEnumerable<ProductResponse>>( opts =>
        {
            opts.TimeColumnName = "products";
            opts.ApiEndpoint = "products/get_product_list";
            opts.OnRequesting = defaultOnRequesting;
            opts.AddCurrentLoginUserId = true;
            opts.PurgeTableOnSynchronized( );
            opts.UsePagination( p => { p.PageSize = 100; } );
            opts.OnSynchronizing = async( responseObject ) =>
            {
                var responseList = ( IEnumerable<ProductResponse> )responseObject;
                return responseList.Select( r =>
                {
                    var entity = _mapper.Map<ProductEntity>( r );
                    entity.AppUserId = _sessionService.CurrentUser.AppUserId;

                    return entity;
                } );
            };
        } );
        // Not paged: a single GET with the user's level and email returns the whole feedback set.
        RegisterService<CallReportFeedbackEntity, IEnumerable<CallReportFeedbackResponse>>( opts =>
        {
            opts.TimeColumnName = "CallReportFeedback";
            opts.ApiEndpoint = "feedBack/feedbackdetail";
            opts.UseNewApi = true;
            opts.HttpMethod = HttpMethod.Get;
            opts.OnRequesting = ( ) =>
            {
                var currentUser = _sessionService.CurrentUser;
                if( currentUser == null )
                    throw new Exception( "Current user is null" );

                dynamic expando = new ExpandoObject( );
                expando.UserLevelCode = currentUser.LevelCode;
                expando.UserEmailAddress = currentUser.EmailAddress;

                return expando;
            };
            opts.AddCurrentLoginUserId = true;
            opts.PurgeTableOnSynchronized( );
        } );
        // Shares the time column CallReportFeedback with the registration above, so both read and
        // write the same stored last sync time, and both run in the same interval batch.
        RegisterService<CallReportFeedbackListValueEntity, IEnumerable<CallReportFeedbackListValueResponse>>( opts =>
        {
            opts.TimeColumnName = "CallReportFeedback";
            opts.ApiEndpoint = "feedBack/feedbackdetailValues";
            opts.UseNewApi = true;
            opts.HttpMethod = HttpMethod.Get;
            opts.OnRequesting = ( ) =>
            {
                var currentUser = _sessionService.CurrentUser;
                if( currentUser == null )
                    throw new Exception( "Current user is null" );

                dynamic expando = new ExpandoObject( );
                expando.UserLevelCode = currentUser.LevelCode;
                expando.UserEmailAddress = currentUser.EmailAddress;

                return expando;
            };
            opts.AddCurrentLoginUserId = true;
            opts.PurgeTableOnSynchronized( );
        } );
        // Paged without a hook, and without PurgeTableOnSynchronized, unlike most paged
        // registrations here; synced only when the quiz feature is enabled.
        RegisterService<QuizEntity, IEnumerable<QuizResponse>>( opts =>
        {
            opts.TimeColumnName = "Quiz";
            opts.ApiEndpoint = "quiz/get_quiz";
            opts.OnRequesting = defaultOnRequesting;
            opts.UsePagination( p => { p.PageSize = 100; } );
        } );
        // Gimmicks: paged, with AppUserId set in the hook.
        RegisterService<GimmickEntity, IEnumerable<GimmickResponse>>( opts =>
        {
            opts.TimeColumnName = "Gimmick";
            opts.ApiEndpoint = "smsList/get_gimmicks";
            opts.OnRequesting = defaultOnRequesting;
            opts.PurgeTableOnSynchronized( );
            opts.UsePagination( p => { p.PageSize = 100; } );
            opts.OnSynchronizing = async( responseObject ) =>
            {
                var responseList = ( IEnumerable<GimmickResponse> )responseObject;
                return responseList.Select( r =>
                {
                    var entity = _mapper.Map<GimmickEntity>( r );
                    entity.AppUserId = _sessionService.CurrentUser.AppUserId;

                    return entity;
                } );
            };
        } );
        // Academics: paged, with AppUserId set in the hook.
        RegisterService<AcademicEntity, IEnumerable<AcademicResponse>>( opts =>
        {
            opts.TimeColumnName = "Academic";
            opts.ApiEndpoint = "smsList/get_academics";
            opts.OnRequesting = defaultOnRequesting;
            opts.PurgeTableOnSynchronized( );
            opts.UsePagination( p => { p.PageSize = 100; } );
            opts.OnSynchronizing = async( responseObject ) =>
            {
                var responseList = ( IEnumerable<AcademicResponse> )responseObject;
                return responseList.Select( r =>
                {
                    var entity = _mapper.Map<AcademicEntity>( r );
                    entity.AppUserId = _sessionService.CurrentUser.AppUserId;

                    return entity;
                } );
            };
        } );
        // Not paged, with custom key names; synced only when expenses are enabled.
        RegisterService<MiscellaneousItemEntity, IEnumerable<MiscellaneousItemResponse>>( opts =>
        {
            opts.HttpMethod = HttpMethod.Get;
            opts.UseNewApi = true;
            opts.AddCurrentLoginUserId = true;
            opts.TimeColumnName = "MiscellaneousHead";
            opts.ApiEndpoint = "travellingExpense/miscellaneousHeads";
            opts.OnRequesting = ( ) =>
            {
                var currentUser = _sessionService.CurrentUser;
                if( currentUser == null )
                    throw new Exception( "Current user is null" );

                dynamic expando = new ExpandoObject( );
                expando.UserLevelCode = currentUser.LevelCode;
                expando.UserEmailAddress = currentUser.EmailAddress;

                return expando;
            };
        } );
        // The return type is a single ScheduleDoctorResponse rather than a list, so
        // GetHttpResultAsync counts any non-null body as one item and ItemCount never reaches
        // zero; paging therefore ends only through the hook's empty-sequence check in
        // InternalSyncServiceAsync.
        RegisterService<ScheduleDoctorEntity, ScheduleDoctorResponse>( opts =>
        {
            opts.TimeColumnName = "ScheduleDoctor";
            opts.ApiEndpoint = "doctorschedule/get_doctors_schedule";
            opts.OnRequesting = defaultOnRequesting;
            opts.OnSynchronizing = async( responseObject ) =>
            {
                var response = ( ScheduleDoctorResponse )responseObject;
                var scheduleDoctorRepository = AppContainer.Resolve<IScheduleDoctorRepository>( );
                // Deletions listed by the server are applied on every page and on every retried
                // attempt, before the doctors in that page are returned for saving.
                if( response.DeletedGuids != null && response.DeletedGuids.Any( ) )
                    await scheduleDoctorRepository.DeleteByGuidAsync( response.DeletedGuids );

                // If Doctors is null, InternalSyncServiceAsync counts a failed attempt and asks for the
                // same page again.
                return response.Doctors;
            };
            opts.PurgeTableOnSynchronized( );
            opts.UsePagination( p => { p.PageSize = 100; } );
        } );
        // Not paged; AddCurrentLoginUserId stamps the mapped field-force rows after mapping.
        RegisterService<FieldForceEntity, IEnumerable<FieldForceResponse>>( opts =>
        {
            opts.TimeColumnName = "FieldForce";
            opts.ApiEndpoint = "field_force/get_field_force";
            opts.AddCurrentLoginUserId = true;
            opts.OnRequesting = defaultOnRequesting;
            opts.PurgeTableOnSynchronized( );
        } );
    }

    /// <summary>
    /// Runs until cancelled or until a batch throws. Each call first cancels the loop started by
    /// the previous call, so only the newest loop keeps running. The loop is not restarted here
    /// after an exception ends it.
    /// </summary>
    public async Task RunIntervalSynchronizationAsync( )
    {
        if( _intervalSynchronizationTokenSource != null )
            _intervalSynchronizationTokenSource.Cancel( );

        // Kept in a local so the loop and the catch below test this run's source even after a
        // later call replaces the field.
        var tokenSource = new CancellationTokenSource( );
        _intervalSynchronizationTokenSource = tokenSource;
        try
        {
            await Task.Run( async( ) =>
            {
                while( !tokenSource.IsCancellationRequested )
                {
                    // While offline, the loop sleeps 30 seconds and checks again; cancelling
                    // during this wait throws TaskCanceledException out of Task.Delay.
                    if( !ConnectivityService.HasInternetAccess )
                    {
                        await Task.Delay( TimeSpan.FromSeconds( 30 ), tokenSource.Token )
                            .ConfigureAwait( false );
                    }
                    else
                    {
                        // Stops here if cancellation arrived between the loop test and the start
                        // of a batch.
                        tokenSource.Token.ThrowIfCancellationRequested( );

                        // Each SyncServiceAsync call starts when the list is built, so all syncs
                        // in a batch run concurrently. The token is not passed to them, so
                        // cancelling does not stop a batch already running; it takes effect after
                        // WhenAll or during the delay.
                        var tasks = new List<Task>
                        {
                            SyncServiceAsync<AnalyticDoctorCallReportEntity>( ),
                            SyncServiceAsync<DistanceEntity>( ),
                            SyncServiceAsync<DoctorEntity>( ),
                            SyncServiceAsync<SeniorAccompaniedEntity>( ),
                            SyncServiceAsync<RemarkEntity>( ),
                            SyncServiceAsync<ProductEntity>( ),
                            SyncServiceAsync<GimmickEntity>( ),
                            SyncServiceAsync<AcademicEntity>( ),
                            SyncServiceAsync<FieldForceEntity>( ),
                            SyncServiceAsync<CallReportFeedbackEntity>( ),
                            SyncServiceAsync<CallReportFeedbackListValueEntity>( )
                        };
                        // Feature flags are read again on every pass, so a configuration change
                        // affects the next batch without restarting the loop.
                        if( _sessionService.Configuration.IsTradeEnabled )
                        {
                            tasks.AddRange( new List<Task>
                            {
                                SyncServiceAsync<TPOSMPPOSMTypeEntity>( ),
                                SyncServiceAsync<AnalyticCustomerCallReportEntity>( ),
                                SyncServiceAsync<AnalyticCustomerCallReportInstituteEntity>( ),
                                SyncServiceAsync<AnalyticTradeOrderEntity>( ),
                                SyncServiceAsync<AnalyticTradeStockReportEntity>( ),
                                SyncServiceAsync<InstituteCustomerDepartmentPersonEntity>( ),
                                SyncServiceAsync<SubCustomerEntity>( ),
                                SyncServiceAsync<CustomerProjectEntity>( ),
                            } );
                        }
                        if( _sessionService.Configuration.IsScheduleEnabled )
                        {
                            tasks.AddRange( new List<Task>
                            {
                                SyncServiceAsync<VisitPurposeEntity>( ),
                                SyncServiceAsync<VisitTypeEntity>( ),
                                SyncServiceAsync<ScheduleDoctorEntity>( )
                            } );
                        }
                        if( _sessionService.Configuration.IsGeoLocationEnabled )
                            tasks.Add( SyncServiceAsync<FieldForceLocationEntity>( ) );
                        if( _sessionService.Configuration.IsQuizEnabled )
                            tasks.Add( SyncServiceAsync<QuizEntity>( ) );
                        if( _sessionService.Configuration.IsExpenseEnabled )
                            tasks.Add( SyncServiceAsync<MiscellaneousItemEntity>( ) );

                        // WhenAll waits for every sync in the batch and then rethrows the first
                        // failure, which leaves the loop through the catch blocks below.
                        await Task.WhenAll( tasks );

                        // Cancellation that arrived during the batch ends the loop without the
                        // 300-second wait.
                        tokenSource.Token.ThrowIfCancellationRequested( );

                        // With synchronizationInternvalSeconds at 300, a new batch starts about
                        // five minutes after the previous one finished, not five minutes after it
                        // started.
                        await Task.Delay( TimeSpan.FromSeconds( synchronizationInternvalSeconds ),
                            tokenSource.Token ).ConfigureAwait( false );
                    }
                }
            }, tokenSource.Token );
        }
        catch( JsonDeserializeException ex )
        {
            // The email is an empty string when no user is signed in, so the crash report still
            // gets a value.
            var emailAddress = AppContainer.Resolve<ISessionService>( ).CurrentUser?.EmailAddress ?? string.Empty;
            var crashProperties = new Dictionary<string, string>
            {
                ["Service"] = ex.ServiceType.Name,
                ["ErrorMessage"] = ex.Message,
                ["UserEmail"] = emailAddress
            };
            // Reported to App Center with the failing service type's name, the message and the
            // user's email; the loop is not restarted.
            Crashes.TrackError( ex, crashProperties );
        }
        catch( TaskCanceledException )
        {
            // This reads the loop's own source, so a loop cancelled by a newer run ends quietly.
            if( !tokenSource.IsCancellationRequested )
                throw;
        }
        catch( Exception ex )
        {
            // Any other failure, such as a sync that exhausted its retries, is reported and ends
            // the loop.
            Crashes.TrackError( ex );
        }
    }

    /// <summary>
    /// Cancels the newest loop, if any; a batch already in progress runs to completion first. Does
    /// nothing if the loop was never started.
    /// </summary>
    public void StopIntervalSynchronization( )
    {
        _intervalSynchronizationTokenSource?.Cancel( );
    }

    /// <summary>
    /// Returns null for an unregistered type. For a registered one it returns whatever the
    /// repository stores under that type's TimeColumnName, which may also be null; SyncServiceAsync
    /// then sends DateTime.MinValue.
    /// </summary>
    public async Task<DateTime?> GetLastSyncTimeAsync<TService>( )
    {
        if( !HasServiceRegistered<TService>( ) )
            return null;

        var serviceOptions = GetServiceOptions<TService>( );
        if( serviceOptions == null )
            throw new Exception( "SynchronizationOptions are not registered properly" );

        return await _synchronizationDetailRepository.GetLastSyncTimeAsync( serviceOptions.TimeColumnName )
            .ConfigureAwait( false );
    }

    /// <summary>
    /// Generic wrapper over the Type overload below.
    /// </summary>
    public async Task<bool> UpdateLastSyncTimeAsync<TService>( DateTime dateTime )
    {
        return await UpdateLastSyncTimeAsync( typeof(TService), dateTime );
    }

    /// <summary>
    /// Returns false for an unregistered type instead of throwing; otherwise it returns the
    /// repository's result for that type's time column.
    /// </summary>
    public async Task<bool> UpdateLastSyncTimeAsync( Type serviceType, DateTime dateTime )
    {
        if( !HasServiceRegistered( serviceType ) )
            return false;

        var serviceOptions = GetServiceOptions( serviceType );
        if( serviceOptions == null )
            throw new Exception( "SynchronizationOptions are not registered properly" );

        return await _synchronizationDetailRepository
            .UpdateLastSyncTimeAsync( serviceOptions.TimeColumnName, dateTime )
            .ConfigureAwait( false );
    }

    /// <summary>
    /// Builds the first request and hands it to InternalSyncServiceAsync. Example: with a stored
    /// time T and forceSync false, LastUpdatedAt is T; with no stored time, or with forceSync true,
    /// it is DateTime.MinValue, asking the server for everything. Throws for a type Initialize did
    /// not register.
    /// </summary>
    public async Task<bool> SyncServiceAsync<TService>( bool forceSync = false )
    {
        var lastSynchronizationTime = await GetLastSyncTimeAsync<TService>( );

        var serviceOptions = GetServiceOptions<TService>( );
        if( serviceOptions == null )
            throw new Exception( "Unable to find service:" + typeof(TService).Name );

        // UseNewApi selects which of the session's two API base addresses the endpoint is appended
        // to.
        var apiUri = serviceOptions.UseNewApi
            ? _sessionService.GetApiVNextUri( serviceOptions.ApiEndpoint )
            : _sessionService.GetApiUri( serviceOptions.ApiEndpoint );

        // Every registration in Initialize sets OnRequesting, and each call builds a new request
        // object, so the fields added below belong to this sync only.
        dynamic request = serviceOptions.OnRequesting( );
        request.LastUpdatedAt = !forceSync ? lastSynchronizationTime ?? DateTime.MinValue : DateTime.MinValue;
        // Only paged registrations get PageNumber and PageSize; InternalSyncServiceAsync uses the
        // presence of PageNumber to decide whether to ask for more pages.
        if( serviceOptions.PaginationRequest != null )
        {
            request.PageNumber = 1;
            request.PageSize = serviceOptions.PaginationRequest.PageSize;
        }

        if( serviceOptions.ReturnType == null )
            return false;
        // forceSync is passed on as the purgeTable argument.
        var result =
            await InternalSyncServiceAsync( request, serviceOptions, apiUri, forceSync ) ;
        return result;
    }

    /// <summary>
    /// The configurator runs first, and ReturnType and ServiceType are set afterwards, so a
    /// configurator cannot change them. The entity type is the dictionary key, so registering it a
    /// second time throws.
    /// </summary>
    private void RegisterService<TService, TReturnType>( Action<SynchronizationOptions> opts ) where TService : new()
    {
        var options = new SynchronizationOptions( );
        opts.Invoke( options );

        var serviceType = typeof(TService);
        if( _registeredServices.ContainsKey( serviceType ) )
            throw new Exception( $"\"{serviceType.Name}\" Service is already registered" );

        options.ReturnType = typeof(TReturnType);
        options.ServiceType = serviceType;
        _registeredServices.Add( serviceType, options );
    }

    private bool HasServiceRegistered<TService>( )
    {
        return HasServiceRegistered( typeof(TService) );
    }

    private bool HasServiceRegistered( Type serviceType )
    {
        return _registeredServices.ContainsKey( serviceType );
    }

    private SynchronizationOptions GetServiceOptions<TService>( )
    {
        return GetServiceOptions( typeof(TService) );
    }

    /// <summary>
    /// Returns null rather than throwing when the type is not registered; callers decide whether
    /// that is an error.
    /// </summary>
    private SynchronizationOptions GetServiceOptions( Type serviceType )
    {
        if( !HasServiceRegistered( serviceType ) )
            return null;

        if( _registeredServices.TryGetValue( serviceType, out var options ) )
            return options;

        return null;
    }

    /// <summary>
    /// Loops once per page. Each page is requested, checked, optionally reshaped, mapped, stamped,
    /// saved, and its sync time stored; PageNumber then advances. An empty page or an empty hook
    /// result ends the loop. Failed attempts on one page are counted, and the loop throws after the
    /// fourth.
    /// </summary>
    private async Task<bool> InternalSyncServiceAsync( dynamic request, SynchronizationOptions options, Uri apiUri,
        bool purgeTable )
    {
        // Counts failures on the current page only; it is reset after every saved page.
        var attempts = 0;
        do
        {
            // Read before the request is sent, so the stored time is never later than the moment
            // this page was requested.
            var serviceSynchronizationTime = _timeManagementService.GetCalculatedDateTime( );

            HttpResponseMessage responseMessage;
            // Only Get and Post are handled; any other value throws InvalidOperationException
            // before a request is made.
            switch( options.HttpMethod )
            {
            case HttpMethod.Get:
                responseMessage = await _httpClientService.GetAsync( apiUri, request );
                break;
            case HttpMethod.Post:
                responseMessage = await _httpClientService.PostAsync( apiUri, request );
                break;
            default:
                throw new InvalidOperationException( );
            }

            // IsSuccess reflects only the HTTP status code; a body that cannot be deserialized
            // throws from here instead.
            var result = await GetHttpResultAsync( responseMessage, options.ReturnType );
            if( !result.IsSuccess )
            {
                // With _maxRetryCount at 3, failures one to three each wait 5 seconds and resend
                // the same page, and the fourth failure throws, so a page gets at most four
                // requests and about 15 seconds of delay.
                attempts += 1;
                if( attempts > _maxRetryCount )
                    throw new Exception(
                        $"Unable to sync service:{options.ServiceType.Name}; tried for {attempts} times" );

                await Task.Delay( TimeSpan.FromSeconds( 5 ) );
                continue;
            }

            // An empty list or a null body with a success status ends the sync and stores the
            // time. Example: 250 doctors with PageSize 100 give pages of 100, 100 and 50, and page
            // 4 returns nothing, so the loop stops there.
            if( result.ItemCount == 0 )
                return await UpdateLastSyncTimeAsync( options.ServiceType, serviceSynchronizationTime );

            object syncObject = null;
            if( options.OnSynchronizing != null )
            {
                syncObject = await options.OnSynchronizing.Invoke( result.Result );
                // A null from OnSynchronizing counts as a failed attempt, so the same page is
                // requested again after a delay, up to _maxRetryCount times.
                if( syncObject == null )
                {
                    attempts += 1;
                    if( attempts > _maxRetryCount )
                        throw new Exception(
                            $"Unable to sync service:{options.ServiceType.Name}; tried for {attempts} times" );

                    await Task.Delay( TimeSpan.FromSeconds( 5 ) );
                    continue;
                }

                // A hook that returns an empty sequence ends paging the same way as an empty page.
                if( syncObject is IEnumerable syncList && !syncList.Cast<object>( ).Any( ) )
                    return await UpdateLastSyncTimeAsync( options.ServiceType, serviceSynchronizationTime );
            }

            // The hook's result replaces the raw response when present. It is never null here,
            // because a null body gave ItemCount 0 and returned above.
            var mappedObject = await GetMappedObjectAsync( syncObject ?? result.Result, options.ServiceType );
            // Overwrites AppUserId and sets CreatedAt and UpdatedAt to the current UTC time on
            // every item. A List of an entity type derived from BaseEntity matches the first
            // branch through IEnumerable covariance; mapped objects of other types are left
            // unstamped.
            if( options.AddCurrentLoginUserId )
            {
                var mappedObjectType = mappedObject.GetType( );
                if( typeof(IEnumerable<BaseEntity>).IsAssignableFrom( mappedObjectType ) )
                {
                    foreach( var item in ( IEnumerable<BaseEntity> )mappedObject )
                    {
                        item.AppUserId = _sessionService.CurrentUser.AppUserId;
                        item.CreatedAt = DateTime.UtcNow;
                        item.UpdatedAt = DateTime.UtcNow;
                    }
                }
                else if( typeof(BaseEntity).IsAssignableFrom( mappedObjectType ) )
                {
                    var item = ( BaseEntity )mappedObject;
                    item.AppUserId = _sessionService.CurrentUser.AppUserId;
                    item.CreatedAt = DateTime.UtcNow;
                    item.UpdatedAt = DateTime.UtcNow;
                }
            }

            // A false save returns false without storing a new sync time, so the next run asks
            // again from the previous time. Exceptions from the save propagate to the caller.
            var saveResult = await SaveObjectInDatabaseAsync( mappedObject );
            if( !saveResult )
                return false;

            // The time is stored after every saved page, not only at the end, and before
            // OnSynchronizedAsync runs; the returned bool is not checked here.
            await UpdateLastSyncTimeAsync( options.ServiceType, serviceSynchronizationTime );
            if( options.OnSynchronizedAsync != null )
                await options.OnSynchronizedAsync.Invoke( mappedObject );

            // Resets the failure count so each new page gets its own four attempts.
            attempts = 0;
            // A request without PageNumber was not paged, so one saved response completes the
            // sync.
            if( ExpandoObjectHelper.HasProperty( request, "PageNumber" ) is false )
                return true;

            // Same request with the next page number; LastUpdatedAt and PageSize stay as they were
            // for page 1.
            request.PageNumber++;
        } while( true );
    }

    /// <summary>
    /// Saves through the DBServices singleton rather than the injected _databaseService and returns
    /// its bool; exceptions propagate unchanged.
    /// </summary>
    private async Task<bool> SaveObjectInDatabaseAsync( object entities )
    {
        try
        {
            return await DBServices.Instance.InsertUpdateAsync<object>( entities ).ConfigureAwait( false );
        }
        catch( Exception )
        {
            throw;
        }
    }

    /// <summary>
    /// Picks the destination from the source's shape: a sequence maps to List of the entity type,
    /// anything else to the entity type itself. Example: an IEnumerable of DoctorResponse becomes a
    /// List of DoctorEntity. Mapping runs on the thread pool, and any failure is wrapped in a
    /// MappingException naming the source type and the target entity type.
    /// </summary>
    private async Task<object> GetMappedObjectAsync( object obj, Type mapType )
    {
        Type destinationType;
        try
        {
            destinationType = obj.IsDerivedFromIEnumerable( )
                ? typeof(List<>).MakeGenericType( mapType )
                : mapType;

            return await Task.Run( ( ) =>
            {
                var mappedObject = _mapper.Map( obj, obj.GetType( ), destinationType );
                return mappedObject;
            } ).ConfigureAwait( false );
        }
        catch( Exception e )
        {
            throw new MappingException( obj.GetType( ), mapType, e );
        }
    }

    /// <summary>
    /// Generic wrapper over the Type overload below.
    /// </summary>
    private async Task PurgeTableAsync<TService>( )
    {
        await PurgeTableAsync( typeof(TService) );
    }

    /// <summary>
    /// Takes the table name from the sqlite-net Table attribute on the entity type and deletes
    /// every row in that table; a type without the attribute throws before any SQL runs.
    /// </summary>
    private async Task PurgeTableAsync( Type serviceType )
    {
        var tableAttribute = serviceType.GetCustomAttribute<TableAttribute>( );
        var tableName = tableAttribute?.Name;
        if( tableName == null )
            throw new Exception( "Not an entity service:" + serviceType.Name );

        await _databaseService.DbContext.ExecuteAsync( "DELETE FROM " + tableName );
    }

    /// <summary>
    /// Deserializes the body into the registered return type and counts items. Example: a list of
    /// 37 gives ItemCount 37, while a single ScheduleDoctorResponse gives 1. A null result gives
    /// ItemCount 0 and no Result, with IsSuccess still taken from the status code.
    /// </summary>
    private async Task<HttpResult<object>> GetHttpResultAsync( HttpResponseMessage responseMessage, Type returnType )
    {
        try
        {
            var response = await _httpClientService.DeserializeResponseAsync( responseMessage, returnType );
            var itemCount = 0;

            if( response == null )
                return new HttpResult<object>
                {
                    IsSuccess = responseMessage.IsSuccessStatusCode,
                    StatusCode = responseMessage.StatusCode,
                    ItemCount = itemCount
                };

            // Sequences are counted by enumerating them; any other object counts as a single item.
            itemCount = response.IsDerivedFromIEnumerable( )
                ? ( ( IEnumerable )response ).Count( )
                : 1;

            return new HttpResult<object>
            {
                IsSuccess = responseMessage.IsSuccessStatusCode,
                StatusCode = responseMessage.StatusCode,
                Result = response,
                ItemCount = itemCount
            };
        }
        catch( Exception )
        {
            throw;
        }
    }

    /// <summary>
    /// Seconds to wait between the end of one interval batch and the start of the next.
    /// </summary>
    private const int synchronizationInternvalSeconds = 300;
    /// <summary>
    /// Replaced on every RunIntervalSynchronizationAsync call; only the newest source is reachable
    /// by StopIntervalSynchronization.
    /// </summary>
    private CancellationTokenSource _intervalSynchronizationTokenSource;
    /// <summary>
    /// Retries after the first failed attempt on a page, so each page gets at most four attempts.
    /// </summary>
    private const int _maxRetryCount = 3;
    private readonly ISynchronizationDetailRepository _synchronizationDetailRepository;
    private readonly ISessionService _sessionService;
    private readonly AppTimeManagementService _timeManagementService;
    private readonly IMapper _mapper;
    private readonly IDatabaseService _databaseService;
    private readonly IHttpClientService _httpClientService;
    /// <summary>
    /// Keyed by entity type; written only by RegisterService during Initialize, then only read by
    /// the sync methods.
    /// </summary>
    private readonly Dictionary<Type, SynchronizationOptions> _registeredServices = new();
}
