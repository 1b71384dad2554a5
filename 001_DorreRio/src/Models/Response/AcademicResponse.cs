/*
 * Holds one academic entry's code, name, email address and active flag.
 */
namespace DorreRio.Models.Response
{
    public class AcademicResponse
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string EmailAddress { get; set; } = string.Empty;
        public bool IsActive { get; set; }
    }
}
