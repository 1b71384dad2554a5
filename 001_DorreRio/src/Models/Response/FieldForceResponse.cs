/*
 * Describes one field force member with a Guid key, code, name, email, level code and an active
 * flag.
 */
using System;

namespace DorreRio.Models.Response
{
    public class FieldForceResponse
    {
        public Guid Guid { get; set; }

        public string FieldForceCode { get; set; }

        public string FieldForceName { get; set; }

        public string EmailAddress { get; set; }

        public string LevelCode { get; set; }

        public bool IsActive { get; set; }
    }
}
