/*
 * Reads contact points from the local repository and maps them to DTOs. The list query keeps
 * active rows of the requested type or of type Both, and the single lookup finds a row by its
 * GUID. Both sort by the ContactPoint value and return null when nothing matches.
 */
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities.Schedule;
using DorreRio.Enums;
using DorreRio.Models.Dtos.Schedule;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DorreRio.Services.Data
{
    public class ContactPointService : IContactPointService
    {
        private readonly IContactPointRepository _contactPointRepository;
        private readonly ISessionService _sessionService;
        private readonly IMapper _mapper;

        public ContactPointService(IContactPointRepository contactPointRepository, ISessionService sessionService, IMapper mapper)
        {
            _contactPointRepository = contactPointRepository;
            _sessionService = sessionService;
            _mapper = mapper;
        }

        public async Task<IEnumerable<ContactPointDto>> GetContanctPointCollectionAsync(ContactPointType contactPointType)
        {
            // A row matches when its type is the one asked for or Both, and it is active. The
            // contact point sync stores no owner, so rows are not filtered by user.
            var contactPoint = (await _contactPointRepository.GetWhereAsync(cp => (cp.Type == contactPointType || cp.Type == ContactPointType.Both)
                                 && cp.IsActive == true)
                                .ConfigureAwait(false))
                .OrderBy(x => x.ContactPoint);

            // An empty match gives null instead of an empty list, so callers must check for null.
            if (contactPoint == null || !contactPoint.Any()) return null;
            return _mapper.Map<IEnumerable<ContactPointDto>>(contactPoint);
        }

        public async Task<ContactPointDto> GetContanctPointGuidCollectionAsync(Guid guid)
        {
            // There is no active check here, so inactive rows are found too. If several rows share
            // the GUID, the one that sorts first by ContactPoint value is returned.
            ContactPointEntity contactPoint = (await _contactPointRepository.GetWhereAsync(cp => cp.ContactPointGuid == guid).ConfigureAwait(false))
                .OrderBy(x => x.ContactPoint).FirstOrDefault();

            if (contactPoint == null) return null;
            return _mapper.Map<ContactPointDto>(contactPoint);
        }
    }
}
