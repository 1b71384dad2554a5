using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.General;
using DorreRio.Models;
using DorreRio.Services;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;

namespace DorreRio.Helpers
{
    /// <summary>
    /// Device position, location permission and sensor state, and the background recording of the
    /// user's positions into the GeoLocation table (uploaded by SyncAppService.SyncGeoLocationAsync).
    /// </summary>
    public class GeoLocationHelper
    {
        private static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(20);
        private static readonly TimeSpan ProbeTimeout = TimeSpan.FromSeconds(5);
        private static readonly TimeSpan DefaultRecordingInterval = TimeSpan.FromSeconds(60);
        private const double RecordingAccuracy = 100d;

        // Sensor state seen by the last location request; true until a request finds it off.
        private static volatile bool _isLocationEnabled = true;
        private static CancellationTokenSource _recordingCancellation;

        private readonly double? _desiredAccuracy;

        public static GeoLocationHelper Instance { get; } = new GeoLocationHelper();

        private GeoLocationHelper()
        {
        }

        /// <summary>
        /// A helper whose positions are fresh fixes requested at the given accuracy in metres.
        /// </summary>
        public GeoLocationHelper(double desiredAccuracy)
        {
            _desiredAccuracy = desiredAccuracy;
        }

        private static IPermissionService PermissionService => AppContainer.Resolve<IPermissionService>();

        /// <summary>
        /// Asks for the location permission if needed, then checks that the location sensor is on.
        /// </summary>
        public async Task<bool> IsLocationEnabledAndAllowed()
        {
            if (!await PermissionService.RequirePermissionAsync<Permissions.LocationWhenInUse>("Location permission is required").ConfigureAwait(false))
            {
                return false;
            }

            await RequestLocationAsync(GeolocationAccuracy.Lowest, ProbeTimeout).ConfigureAwait(false);
            return _isLocationEnabled;
        }

        public Task<bool> IsLocationPermissionGranted() =>
            PermissionService.HasPermsionAsync<Permissions.LocationWhenInUse>();

        /// <summary>
        /// The sensor state seen by the last location request (true if none has found it off).
        /// </summary>
        public bool IsLocationEnabled() => _isLocationEnabled;

        /// <summary>
        /// Instance: the last known location, else a fresh fix (GeoLocationService). A helper made
        /// with an accuracy always asks for a fresh fix. A zero timeout means 20 s; null if none.
        /// </summary>
        public async Task<Location> GetPositionAsync(TimeSpan timeout = default)
        {
            if (_desiredAccuracy == null)
            {
                return await new GeoLocationService().GetPositionAsync(timeout).ConfigureAwait(false);
            }

            return await RequestLocationAsync(ToGeolocationAccuracy(_desiredAccuracy.Value),
                timeout == default ? DefaultTimeout : timeout).ConfigureAwait(false);
        }

        /// <summary>
        /// Starts recording the position every Configuration.GpsTimeSec seconds (60 when unset);
        /// false when location is off or not allowed.
        /// </summary>
        public async Task<bool> StartRecording()
        {
            if (!await IsLocationEnabledAndAllowed().ConfigureAwait(false))
            {
                return false;
            }

            var gpsTimeSec = AppContainer.Resolve<ISessionService>().Configuration?.GpsTimeSec;
            var interval = int.TryParse(gpsTimeSec, NumberStyles.Integer, CultureInfo.InvariantCulture, out var seconds) && seconds > 0
                ? TimeSpan.FromSeconds(seconds)
                : DefaultRecordingInterval;

            // A new recording replaces one already running.
            var cancellation = new CancellationTokenSource();
            var previous = Interlocked.Exchange(ref _recordingCancellation, cancellation);
            previous?.Cancel();
            previous?.Dispose();
            _ = RecordAsync(interval, cancellation.Token);
            return true;
        }

        public Task StopListening()
        {
            var cancellation = Interlocked.Exchange(ref _recordingCancellation, null);
            cancellation?.Cancel();
            cancellation?.Dispose();
            return Task.CompletedTask;
        }

        private static async Task RecordAsync(TimeSpan interval, CancellationToken token)
        {
            while (true)
            {
                try
                {
                    await RecordPositionAsync(token).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    Crashes.TrackError(ex);
                }

                try
                {
                    await Task.Delay(interval, token).ConfigureAwait(false);
                }
                catch (TaskCanceledException)
                {
                    return;
                }
            }
        }

        private static async Task RecordPositionAsync(CancellationToken token)
        {
            var location = await RequestLocationAsync(ToGeolocationAccuracy(RecordingAccuracy), DefaultTimeout).ConfigureAwait(false);
            if (location == null || token.IsCancellationRequested)
            {
                return;
            }

            var user = AppContainer.Resolve<ISessionService>().CurrentUser;
            await new GeoLocationServicesOld().AddNewGeoLocationsAsync(new GeoLocation
            {
                EmailAddress = user.EmailAddress,
                UserName = user.Username,
                LevelCode = user.LevelCode,
                Latitude = location.Latitude.ToString(CultureInfo.InvariantCulture),
                Longitude = location.Longitude.ToString(CultureInfo.InvariantCulture),
                Speed = location.Speed?.ToString(CultureInfo.InvariantCulture),
                Heading = location.Course?.ToString(CultureInfo.InvariantCulture),
                Altitude = location.Altitude?.ToString(CultureInfo.InvariantCulture),
                Accuracy = location.Accuracy?.ToString(CultureInfo.InvariantCulture),
                AltitudeAccuracy = location.VerticalAccuracy?.ToString(CultureInfo.InvariantCulture),
                CreatedAt = DateTime.Now,
                CalculatedCreatedAt = AppContainer.Resolve<AppTimeManagementService>().GetCalculatedDateTime()
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// A fresh fix, or null on timeout or failure; records whether the sensor was found off.
        /// </summary>
        private static async Task<Location> RequestLocationAsync(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            try
            {
                var location = await Geolocation.GetLocationAsync(new GeolocationRequest(accuracy, timeout)).ConfigureAwait(false);
                _isLocationEnabled = true;
                return location;
            }
            catch (FeatureNotEnabledException)
            {
                _isLocationEnabled = false;
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return null;
        }

        // Xamarin.Essentials accuracy bands: Best under 10 m, High 10-100 m, Medium 100-500 m,
        // Low 500-1000 m, Lowest beyond.
        private static GeolocationAccuracy ToGeolocationAccuracy(double metres) =>
            metres < 10 ? GeolocationAccuracy.Best
            : metres <= 100 ? GeolocationAccuracy.High
            : metres <= 500 ? GeolocationAccuracy.Medium
            : metres <= 1000 ? GeolocationAccuracy.Low
            : GeolocationAccuracy.Lowest;
    }
}
