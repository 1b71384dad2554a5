/*
 * Describes a visit purpose: a Guid, the purpose text and an active flag.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class VisitPurposeDto
    {
        public Guid VisitPurposeGuid { get; set; }

        public string Purpose { get; set; }

        public bool IsActive { get; set; }
    }
}
