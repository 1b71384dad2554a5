/*
 * Bundles schedule doctor entries with a list of deleted guids; both start as empty lists.
 */
using System;
using System.Collections.Generic;

namespace DorreRio.Models.Response
{
    public class ScheduleDoctorResponse
    {
        public List<Guid> DeletedGuids { get; set; } = new();
        public List<ScheduleDoctorDataResponse> Doctors { get; set; } = new();
    }
}
