/*
 * Collects validation errors. AddError fills in the property name and appends an entry, IsValid is
 * recomputed from the list on each read, and GetValidationErrors returns just the messages.
 */
using System.Collections.Generic;
using System.Linq;

namespace DorreRio.Models.Dtos
{
    public class ValidationResult
    {
        public bool IsValid => !Errors.Any();

        /// <summary>
        /// Get-only, but the list itself can still be added to or cleared from outside.
        /// </summary>
        public List<ValidationError> Errors { get; } = new List<ValidationError>();

        public void AddError(string propertyName, string message)
        {
            // Replaces every "{name}" with the property name: "{name} is required" with "Email"
            // becomes "Email is required". A null message throws NullReferenceException here.
            message = message.Replace("{name}", propertyName);

            Errors.Add(new ValidationError(propertyName, message));
        }

        public IEnumerable<string> GetValidationErrors()
        {
            // Returns null rather than an empty sequence when there are no errors, so callers must
            // check for null. The Select is lazy and reflects the list when it is enumerated.
            return !Errors.Any() ? null : Errors.Select(e => e.Message);
        }
    }

    public class ValidationError
    {
        public ValidationError()
        {

        }

        public ValidationError(string propertyName, string message)
        {
            PropertyName = propertyName;
            Message = message;
        }

        public string PropertyName { get; set; }

        public string Message { get; set; }
    }
}
