/*
 * Records one bandwidth-consumption row per call, tagged with the current user, the device ID, and
 * both device and server-adjusted timestamps. Its dependencies come from AppContainer in the
 * constructor, so the container must be set up before this class is created.
 */
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Dependencies;
using DorreRio.Bootstrap;
using DorreRio.Entities;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DorreRio.Services
{
    public class BandwidthServices
    {
        private readonly ISessionService _sessionService;
        private readonly IBandwidthConsumptionRepository _bandwidthConsumptionRepository;
        public BandwidthServices()
        {
            _sessionService = AppContainer.Resolve<ISessionService>();
            _bandwidthConsumptionRepository = AppContainer.Resolve<IBandwidthConsumptionRepository>();
        }

        public async Task AddAsync(string api, string download, string upload)
        {
            // Missing email or level code values are stored as "--"; CurrentUser itself must be
            // set.
            string email = _sessionService.CurrentUser.EmailAddress ?? "--";
            string levelCode = _sessionService.CurrentUser.LevelCode ?? "--";
            // CreatedAt uses the device clock, while CalculatedCreatedAt uses the clock anchored
            // to the synced server time.
            BandwidthConsumptionEntity bandwidth = new BandwidthConsumptionEntity
            {
                Api = api,
                Download = download,
                Upload = upload,
                EmailAddress = email,
                LevelCode = levelCode,
                CreatedAt = DateTime.Now,
                CalculatedCreatedAt = AppContainer.Resolve<AppTimeManagementService>().GetCalculatedDateTime(),
                DeviceId = DependencyService.Get<IAppVersion>().GetGUID()
            };
            await _bandwidthConsumptionRepository.AddAsync(bandwidth);
        }
    }
}
