/*
 * Describes one senior accompanied entry with a code, name, email address and active flag; the
 * email defaults to an empty string.
 */
namespace DorreRio.Models.Response
{
    public class SeniorAccompaniedResponse
    {
        public string SeniorAccompaniedCode { get; set; } = null!;
        public string SeniorAccompaniedName { get; set; } = null!;
        public string EmailAddress { get; set; } = string.Empty;
        public bool IsActive { get; set; }
    }
}
