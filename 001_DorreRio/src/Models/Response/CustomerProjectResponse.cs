/*
 * Carries one customer project record: its identifier, owning customer code, project name, details
 * and active flag.
 */
using System;

namespace DorreRio.Models.Response
{
    public class CustomerProjectResponse
    {
        public Guid Guid { get; set; }
        public string? CustomerCode { get; set; }
        public string? ProjectName { get; set; }
        public string? Details { get; set; }
        public bool IsActive { get; set; }
    }
}
