/*
 * Minimal customer identity used for picking a customer: Guid, name and code.
 */
using System;

namespace DorreRio.Models.Dtos.Customer
{
    public class CustomerSelectionDto
    {
        public System.Guid CustomerGuid { get; set; }
        public string CustomerName { get; set; }
        public string CustomerCode { get; set; }
    }
}
