/*
 * Holds one customer project record: a Guid, the customer code it belongs to, the project name and
 * free-text details.
 */
using System;

namespace DorreRio.Models.Dtos
{
    public class CustomerProjectDto
    {
        public Guid Guid { get; set; }
                
        public string CustomerCode { get; set; }

        public string ProjectName { get; set; }

        public string Details { get; set; }
    }
}
