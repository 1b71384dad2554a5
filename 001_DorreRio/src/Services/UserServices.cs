/*
 * Manages local user records in SQLite and synchronizes the signed-in user's account state with
 * the server. SyncUserData drives the flow: it builds a request holding the last UserSync time,
 * posts it to the user sync endpoint and stores the mapped response through the authentication
 * repository. It then records the new sync time and either logs the user out, when the account is
 * inactive, banned, deleted or needs device registration, or refreshes the session with the user's
 * local id. Lookups return null or false on failure, while the two add methods report the error
 * and rethrow it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using SQLite;
using SQLiteNetExtensionsAsync.Extensions;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.Repositories;
using DorreRio.Dependencies;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Response;
using DorreRio.Constants;
using LanriZa.HttpClient;
using Xamarin.Essentials;
using Xamarin.Forms;
using SQLiteNetExtensions.Extensions;
using DorreRio.Entities;
using DorreRio.Contracts.General;
using Microsoft.AppCenter.Crashes;
using System.Collections.Generic;

namespace DorreRio.Services
{
    public class UserServices
    {
        #region Private Members

        private readonly IMapper _mapper;
        private readonly ISessionService _sessionService;
        private readonly AppTimeManagementService _timeManagementService;
        private readonly IDatabaseService _databaseService;
        private readonly SynchronizationServiceDateTimeService _syncInfoServices;

        #endregion

        #region Constructor

        public UserServices(IMapper mapper,
            ISessionService sessionService,
            AppTimeManagementService timeManagementService,
            IDatabaseService databaseService,
            SynchronizationServiceDateTimeService syncInfoServices)
        {
            _mapper = mapper;
            _sessionService = sessionService;
            _timeManagementService = timeManagementService;
            _databaseService = databaseService;
            _syncInfoServices = syncInfoServices;
        }

        #endregion

        public async Task AddUserAsync(UserEntity user)
        {
            try
            {
                // Validation throws inside the try; the catch reports it and passes it on, so a
                // missing email or password reaches the caller.
                if (string.IsNullOrWhiteSpace(user.EmailAddress))
                {
                    throw new Exception("Email Address is required");
                }

                if (string.IsNullOrWhiteSpace(user.Password))
                {
                    throw new Exception("Password is required");
                }

                // Stamps the creation time from the time management service before the insert.
                user.CalculatedCreatedAt = _timeManagementService.GetCalculatedDateTime();

                await _databaseService.DbContext.InsertAsync(user).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                throw;
            }
        }

        public async Task<bool> IsUserExist(string emailAddress)
        {
            // Unlike the other lookups this has no try/catch, so database errors reach the caller.
            return await _databaseService.DbContext.Table<UserEntity>().CountAsync(u => u.EmailAddress == emailAddress) > 0;
        }

        public async Task<UserEntity> GetUserAsync(string emailAddress)
        {
            try
            {
                return await _databaseService.DbContext.Table<UserEntity>()
                    .Where(u => u.EmailAddress == emailAddress)
                    .FirstOrDefaultAsync();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return null;
        }

        public async Task<AuthenticationEntity> GetUserWithConfigurationAsync(string emailAddress)
        {
            try
            {
                // Loads matching authentication rows with their related child objects recursively
                // and keeps only the first, giving null when none match or on failure.
                return (await _databaseService.DbContext.GetAllWithChildrenAsync<AuthenticationEntity>(
                        u => u.EmailAddress == emailAddress, true))
                    .FirstOrDefault();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return null;
        }

        public async Task AddUserWithConfigurationAsync(AuthenticationEntity authEntity)
        {
            try
            {
                authEntity.CalculatedCreatedAt = _timeManagementService.GetCalculatedDateTime();

                // InsertOrReplace overwrites an existing row with the same primary key, children
                // included, so this also serves as an update.
                await _databaseService.DbContext.InsertOrReplaceWithChildrenAsync(authEntity, recursive: true);
               
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                throw;
            }
        }

        #region Sync Service

        private async Task<UserSyncRequest> GetSyncUsersAsync()
        {

            // Go and fetch the single value for UserSync.
            try
            {
                var applicationInformation = DependencyService.Get<IApplicationInformation>();
                // An absent current user yields an empty email rather than an exception; any other
                // failure makes this method return null.
                return new UserSyncRequest
                {
                    EmailAddress = _sessionService.CurrentUser?.EmailAddress ?? string.Empty,
                    UpdatedAt = await _syncInfoServices.GetSyncTime(ReqType.UserSync).ConfigureAwait(false),
                    BuildVersion = AppInfo.BuildString,
                    DeviceId = applicationInformation.DeviceId
                };
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);

                return null;
            }
        }

        public async Task<bool> SyncUserData(bool forceSync = false)
        {
            try
            {
                var syncData = await GetSyncUsersAsync();
                if (forceSync)
                {
                    // A forced sync sends DateTime.MinValue as the last update time, the same
                    // value GetSyncTime returns when no time could be read.
                    syncData.UpdatedAt = DateTime.MinValue;
                }

                var authenticationResponse = await AppContainer.Resolve<IHttpClientService>()
                    .PostAsync<AuthenticationResponse>(new Uri(ApiConstants.UserSyncEndpoint),
                    syncData)
                    .ConfigureAwait(true);

                // A null response is treated as nothing to apply and counts as success, leaving
                // the stored sync time unchanged.
                if (authenticationResponse == null) {  return true; };

                var authEntity = _mapper.Map<AuthenticationEntity>(authenticationResponse);

                await AppContainer.Resolve<IAuthenticationRepository>()
                          .InsertOrUpdateAsync(authEntity)
                          .ConfigureAwait(true);

                // new DateTime() equals default, so UpdateSyncTime replaces it with the time
                // management service's current time.
                await _syncInfoServices
                    .UpdateSyncTime(ReqType.UserSync, new DateTime())
                    .ConfigureAwait(true);

                var authDto = _mapper.Map<AuthenticationDto>(authenticationResponse);

                var authServ = AppContainer.Resolve<IAuthenticationService>();

                // Any one of these flags ends the session. The local user row is removed only for
                // deleted accounts, and logout runs on the UI thread before false is returned.
                if (!authDto.IsActive || authDto.IsBanned || authDto.IsDeleted ||  authDto.RequireDeviceRegistration)
                {
                    if (authDto.IsDeleted)
                    {
                        DeleteUserData(authDto.EmailAddress);
                    }
                    await Device.InvokeOnMainThreadAsync(async () => { await authServ.LogoutAsync(); });

                    return false;
                }


                var userServ = AppContainer.Resolve<UserServices>();
                // The app user id comes from the local UserEntity table, not from the server
                // response.
                authDto.AppUserId = (int)(await userServ.GetAppUserIdAsync(authDto.EmailAddress));

                // The session refresh is queued to the main thread without waiting, so true can be
                // returned before it has run.
                Device.BeginInvokeOnMainThread(() =>
                {

                    var sessionService = AppContainer.Resolve<ISessionService>();
                    sessionService.RefreshAuthenticationData(authDto);
                });

                return true;
            }
            catch (Exception ex)
            {
                // Failures are reported with the method name and the current user's email as
                // properties; the method then returns false.
                Crashes.TrackError(ex, new Dictionary<string, string>
                {
                    { "key", "SyncUserData" },
                    { "user", _sessionService.CurrentUser?.EmailAddress ?? "Unknown" }
                });
            }

            return false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns null when no local user has this email.
        /// </summary>
        public async Task<int?> GetAppUserIdAsync(string emailAddress)
        {
            return (await _databaseService.DbContext.Table<UserEntity>()
                .FirstOrDefaultAsync(u => u.EmailAddress == emailAddress))?.UserId;
        }

        private void DeleteUserData(string emailAddress)
        {
            // Targets every UserEntity row with this email.
            _databaseService.DbContext.Table<UserEntity>()
                .Where(u => u.EmailAddress == emailAddress)
                .DeleteAsync();
        }

        #endregion
    }
}
