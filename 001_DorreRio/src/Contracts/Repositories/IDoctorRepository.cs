using DorreRio.Entities;
using DorreRio.Models.QueryResults.Doctor;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Repositories
{
    /// <summary>
    /// Doctors assigned to field force users.
    /// </summary>
    public interface IDoctorRepository : IGenericRepository<DoctorEntity>
    {
        /// <summary>
        /// Gets the list of collection of doctors based on the assigned email address.
        /// </summary>
        /// <param name="emailAddress">The logged in account user email address.</param>
        /// <returns>The list of doctors collection.</returns>
        Task<IEnumerable<DoctorEntity>> GetByEmailAddressAsync(string emailAddress);

        /// <summary>
        /// Takes a doctor code and returns a bool rather than a doctor.
        /// </summary>
        Task<bool> GetByDoctorCodeAsync(string doctorCode);
    }
}
