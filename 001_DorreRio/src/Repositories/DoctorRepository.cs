/*
 * Queries doctor records that belong to the signed-in user's AppUserId, read from the session
 * service each time a query runs.
 */
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Repositories
{
    public class DoctorRepository : GenericRepository<DoctorEntity>, IDoctorRepository
    {
        /// <summary>
        /// Supplies CurrentUser to both queries, so a user must be signed in before they are
        /// called.
        /// </summary>
        private readonly ISessionService _sessionService;
        public DoctorRepository(IDatabaseService databaseService, ISessionService sessionService) : base(databaseService)
        {
            this._sessionService = sessionService;
        }

        /// <summary>
        /// Returns the current user's doctors whose UserEmail equals the given address.
        /// </summary>
        public async Task<IEnumerable<DoctorEntity>> GetByEmailAddressAsync(string emailAddress)
        {
            return await GetWhereAsync(d=> d.AppUserId == this._sessionService.CurrentUser.AppUserId && d.UserEmail == emailAddress);
        }

        /// <summary>
        /// Returns whether an image is mandatory. The result is true only when the first matching
        /// doctor has IsImageMandatory set, and a null result or no match gives false.
        /// </summary>
        public async Task<bool> GetByDoctorCodeAsync(string doctorCode)
        {
            var result =  await GetWhereAsync(d=> d.AppUserId == this._sessionService.CurrentUser.AppUserId && d.DoctorCode== doctorCode);
            return result != null && result.FirstOrDefault()?.IsImageMandatory == true;
        }
    }
}
