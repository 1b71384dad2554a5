/*
 * Keeps an app clock anchored to server time so timestamps do not depend on the device clock.
 * SyncServerTime fetches the server time from one of two endpoints. It saves that time with the
 * native elapsed-time reading taken when the response arrives, and keeps the record in memory.
 * GetCalculatedDateTime adds the elapsed time since then to the saved server time. Initialize
 * reloads the saved record for an email address at start-up. IsTimeValid and
 * IsDateTimeWithinAllowedOffset compare that calculated time with the device clock. On iOS the
 * device time is used directly.
 */
using DorreRio.Constants;
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Dependencies;
using DorreRio.Entities;
using DorreRio.Exceptions;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Response;
using DorreRio.Extensions;
using Microsoft.AppCenter.Crashes;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Collections.Generic;


namespace DorreRio.Services
{
    public class AppTimeManagementService
    {
        /// <summary>
        /// Anchor record shared by GetCalculatedDateTime and IsTimeValid. It is set by
        /// SyncServerTime or InitializeCurrentDateTimeDto; while it is null, the calculated time
        /// falls back to DateTime.Now.
        /// </summary>
        private ServerTimeEntity currentServerTimeEntity;
        private readonly INativeClock _nativeClock;
        private readonly IMapper _mapper;
        private readonly RestClient _restClient;
        private readonly IServerTimeRepository _serverTimeRepository;
        private readonly ISessionService _sessionService;

        /// <summary>
        /// Parsed as NotAndroid OR (elapsed check AND offset check). On Android a missing anchor
        /// makes the lifted comparison null, and the check fails. A native reading lower than the
        /// stored one also fails it.
        /// </summary>
        public bool IsTimeValid => (DeviceInfo.Platform != DevicePlatform.Android) || (_nativeClock.ElapsedRealtime >= currentServerTimeEntity?.ElapsedRealtime) == true && IsDateTimeWithinAllowedOffset();


        public AppTimeManagementService(
            IMapper mapper,
            IServerTimeRepository serverTimeRepository,
            ISessionService sessionService,
            RestClient restClient)
        {
            _nativeClock = DependencyService.Get<INativeClock>();
            _mapper = mapper;
            _restClient = restClient;
            _serverTimeRepository = serverTimeRepository;
            _sessionService = sessionService;
        }

        public async Task Initialize(string emailAddress)
        {
            await InitializeCurrentDateTimeDto(emailAddress).ConfigureAwait(false);
        }

        public async Task<bool> SyncServerTime()
        {
            if (!ConnectivityService.HasInternetAccess)
            {
                return false;
            }

            // The cloud endpoint is tried first and the auth endpoint only if that yields null;
            // without internet the method returns false before any request and leaves the anchor
            // unchanged.
            var serverDateTimeResponse = await FetchServerDateTimeAsync(ApiConstants.CloudServerTimeSyncEndpoint);

            if (serverDateTimeResponse == null)
            {
                serverDateTimeResponse = await FetchServerDateTimeAsync(ApiConstants.AuthServerTimeSyncEndpoint);
            }

            if (serverDateTimeResponse == null)
            {
                return false;
            }
            else
            {
                // The elapsed reading is taken right after the response arrives, so the server
                // time and the reading describe the same moment; the server time is converted to
                // local time.
                var serverTimeDto = new ServerTimeDto
                {
                    EmailAddress = _sessionService.CurrentUser.EmailAddress,
                    ElapsedRealtime = _nativeClock.ElapsedRealtime,
                    ServerDateTime = serverDateTimeResponse.ServerDateTime.ToLocalTime(),
                };

                var serverTimeEntity = _mapper.Map<ServerTimeEntity>(serverTimeDto);
                // The anchor is persisted per user and also cached, so later calculations need no
                // database read.
                _serverTimeRepository.AddOrReplace(serverTimeEntity);
                currentServerTimeEntity = serverTimeEntity;
                return true;
            }
        }

        public async Task InitializeCurrentDateTimeDto(string emailAddress)
        {
            var currentServerTimeEntity = await _serverTimeRepository.GetForEmailAddressAsync(emailAddress).ConfigureAwait(false);
            // The local variable shadows the field, so the assignment goes through this; if the
            // repository yields null, calculations fall back to the device clock.
            this.currentServerTimeEntity = currentServerTimeEntity;
        }

        public bool IsDateTimeWithinAllowedOffset()
        {
            if (Device.RuntimePlatform == Device.iOS) return true;

            int serverTimeOffsetAllowed = _sessionService.Configuration.ServerTimeOffsetAllowed;
            // A configured value of zero or less falls back to 3600 seconds.
            if (serverTimeOffsetAllowed <= 0) serverTimeOffsetAllowed = 3600;

            var calculatedDateTime = GetCalculatedDateTime();
            var currentTime = DateTime.Now;

            // The two ranges together mean |calculated − now| ≤ offset, inclusive at both ends;
            // e.g. with 3600 s and a device time of 12:00, 12:45 passes and 13:05 fails.
            return (calculatedDateTime >= currentTime &&
                   calculatedDateTime <= currentTime.AddSeconds(serverTimeOffsetAllowed)) ||
                  (calculatedDateTime <= currentTime &&
                   calculatedDateTime >= currentTime.AddSeconds(-serverTimeOffsetAllowed));
        }

        public DateTime GetCalculatedDateTime()
        {
            if (Device.RuntimePlatform == Device.iOS)
                return DateTime.Now;

            if (currentServerTimeEntity == null)
                return DateTime.Now;

            // The difference is treated as milliseconds. Example: an anchor of 10:00:00 recorded
            // at 5,000,000 with a current reading of 5,090,000 gives 90,000 ms and returns
            // 10:01:30.
            long elapsed = (_nativeClock.ElapsedRealtime - currentServerTimeEntity.ElapsedRealtime);
            return currentServerTimeEntity.ServerDateTime.AddMilliseconds(elapsed);
        }

        private async Task<ServerTimeResponse> FetchServerDateTimeAsync(string path)
        {
            try
            {
                var timeout = TimeSpan.FromSeconds(10);

                // The request is wrapped in TimeoutAfter with 10 seconds.
                var result = await _restClient.GetAsync<ServerTimeResponse>(path).TimeoutAfter(timeout);

                if (result == null)
                {
                    // A null body is turned into an exception so that it is logged together with
                    // the full request URI.
                    throw new ServerTimeFetchException(_sessionService.GetApiUri(path).ToString());
                }

                return result;
            }
            catch (Exception ex)
            {
                // Every failure is logged with the user's email, or an empty string if no user is
                // set, and yields null so SyncServerTime can try the other endpoint.
                Crashes.TrackError(ex, new Dictionary<string, string>
                {
                    { "EmailAddress", _sessionService.CurrentUser?.EmailAddress ?? string.Empty},
                    { "Method", "FetchServerDateTimeAsync" },
                    { "Response", ex.Message }
                });
            }
            return null;
        }
    }
}
