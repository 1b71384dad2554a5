using System;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Entities;
using Microsoft.AppCenter.Crashes;

namespace DorreRio.Services
{
    /// <summary>
    /// Housekeeping of the local call reports (doctor_call_report).
    /// </summary>
    public class DoctorCallReportService
    {
        private readonly IDatabaseService _databaseService;
        private readonly ISessionService _sessionService;
        private readonly AppTimeManagementService _timeManagementService;

        public DoctorCallReportService()
        {
            _databaseService = AppContainer.Resolve<IDatabaseService>();
            _sessionService = AppContainer.Resolve<ISessionService>();
            _timeManagementService = AppContainer.Resolve<AppTimeManagementService>();
        }

        /// <summary>
        /// Deletes the signed-in user's local call reports made before the day that lies days days
        /// before the app's calculated date; for example 35 on 10 May keeps reports from 5 April on.
        /// Rows flagged IgnoreSync were never sent and are kept. Failures are only reported.
        /// </summary>
        public async Task DeleteOldDataAsync(int days)
        {
            try
            {
                var email = _sessionService.CurrentUser.EmailAddress;
                var cutoff = _timeManagementService.GetCalculatedDateTime().Date.AddDays(-days);

                await _databaseService.DbContext.Table<DoctorCallReportEntity>()
                    .DeleteAsync(x => x.EmailAddress == email && x.IgnoreSync == false && x.CalculatedCreatedAt < cutoff)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
    }
}
