/*
 * Shows in-app notification popups and records when each one was shown. RunNotificationService
 * loops about once a minute: it asks the repository for new notifications for the current user at
 * the server-adjusted time, and shows any it finds in a popup on the UI thread. It then stamps
 * them with ShownAt and writes them back through UpdateNotificationAsync. One
 * CancellationTokenSource field is shared between the loop and StopNotificationService.
 * GetReportData reads back the rows that have been shown.
 */
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Extensions;
using DorreRio.Models.Dtos;
using DorreRio.Models.Requests;
using DorreRio.Views;
using DorreRio.Views.Popups;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DorreRio.Services
{
    public class AppNotificationServices
    {
        private readonly AutoMapper.IMapper _mapper;
        private readonly ISessionService _sessionService;
        private readonly AppTimeManagementService _timeManagementService;
        private readonly IAppNotificationRepository _appNotificationRepository;
        private readonly IDatabaseService _databaseService;

        /// <summary>
        /// Token source of the loop started most recently; each call to RunNotificationService
        /// cancels the previous one and replaces it.
        /// </summary>
        private CancellationTokenSource _notificationServiceTokenSource;

        public AppNotificationServices(
            AppTimeManagementService timeManagementService,
            AutoMapper.IMapper mapper,
            ISessionService sessionService,
            IAppNotificationRepository appNotificationRepository,
            IDatabaseService databaseService
        )
        {
            _mapper = mapper;
            _sessionService = sessionService;
            _timeManagementService = timeManagementService;
            _appNotificationRepository = appNotificationRepository;
            _databaseService = databaseService;
        }

        public async Task<IEnumerable<AppNotificationDto>> GetNewNotifications()
        {
            try
            {
                // The query time comes from AppTimeManagementService, so on Android it follows the
                // synced server clock rather than the device clock.
                var notifications = await _appNotificationRepository
                    .GetNewNotifications(_sessionService.CurrentUser.EmailAddress, _timeManagementService.GetCalculatedDateTime())
                    .ConfigureAwait(false);

                // An empty result is turned into null, so callers only need one check; a failure
                // also yields null after being reported to Crashes.
                if (notifications == null || !notifications.Any()) return null;

                return _mapper.Map<IEnumerable<AppNotificationDto>>(notifications);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return null;
        }

        public async Task RunNotificationService()
        {
            // Cancelling the earlier source makes any loop already running leave its while
            // condition, so only the newest loop keeps polling.
            if (_notificationServiceTokenSource != null)
            {
                _notificationServiceTokenSource.Cancel();
            }

            _notificationServiceTokenSource = new CancellationTokenSource();
            // The loop keeps its own reference so that it checks the source it was started with,
            // even after a later call replaces the field.
            var tokenSource = _notificationServiceTokenSource;

            try
            {
                while (!tokenSource.IsCancellationRequested)
                {
                    var popups = await GetNewNotifications().ConfigureAwait(false);

                    // ThrowIfCancellationRequested throws OperationCanceledException, which the
                    // general catch swallows; a stop during the fetch ends the loop before any
                    // popup is shown.
                    tokenSource.Token.ThrowIfCancellationRequested();

                    if (popups == null || !popups.Any())
                    {
                        // Task.Delay is not given the token, so a stop takes effect at the next
                        // while check, up to one minute later.
                        await Task.Delay(TimeSpan.FromMinutes(1.0)).ConfigureAwait(false);
                    }
                    else
                    {
                        var page = Application.Current.MainPage;
                        // If the main page is not the shell, the notifications are neither shown
                        // nor stamped, and the next poll fetches them again.
                        if (page is AppShell shell)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                shell.Navigation.ShowPopup(new AppNotificationPopup(popups));
                            });

                            // ShownAt uses the calculated time captured after the popup is queued,
                            // and all items in the batch share the same value.
                            var currentTime = _timeManagementService.GetCalculatedDateTime();
                            popups.ToList().ForEach(p => p.ShownAt = currentTime);

                            await UpdateNotificationAsync(popups);
                        }
                        await Task.Delay(TimeSpan.FromMinutes(1.0)).ConfigureAwait(false);
                    }

                }
            }
            catch (TaskCanceledException)
            {
                // A cancelled delay ends the loop quietly; the value read here is discarded.
                var t = tokenSource.IsCancellationRequested;
                _ = t;
            }
            catch (Exception)
            {
            }
        }

        public void StopNotificationService()
        {
            // Has no effect if the loop was never started.
            _notificationServiceTokenSource?.Cancel();
        }

        public async Task<bool> UpdateNotificationAsync(IEnumerable<AppNotificationDto> appNotification)
        {
            try
            {
                var currentDate = _timeManagementService.GetCalculatedDateTime();

                // The DTOs are mapped to new entities, and UpdatedAt is set on those entities, not
                // on the caller's objects.
                var notificationEntities = _mapper.Map<IEnumerable<AppNotificationEntity>>(appNotification);

                foreach (var entity in notificationEntities)
                {
                    entity.UpdatedAt = currentDate;
                }

                // The whole batch goes to the repository in one call; true means that call
                // completed without throwing.
                await _appNotificationRepository.UpdateAsync(notificationEntities).ConfigureAwait(false);

                return true;
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                return false;
            }
        }

        public async Task<List<AppNotificationEntity>> GetReportData()
        {
            try
            {
                // Only rows with a ShownAt value for the signed-in user are returned; null is
                // returned on failure, after the error is reported to Crashes.
                return await _databaseService.DbContext.Table<AppNotificationEntity>().Where(x => x.ShownAt != null && x.EmailAddress == _sessionService.CurrentUser.EmailAddress).ToListAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

            return null;
        }
    }
}
