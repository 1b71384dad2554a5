/*
 * Contract that looks up contact points either as a collection filtered by ContactPointType or as
 * a single one by Guid.
 */
using DorreRio.Enums;
using DorreRio.Models.Dtos.Schedule;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorreRio.Contracts.Data
{
    public interface IContactPointService
    {
        Task<IEnumerable<ContactPointDto>> GetContanctPointCollectionAsync(ContactPointType contactPointType);

        Task<ContactPointDto> GetContanctPointGuidCollectionAsync(Guid guid);
    }
}
