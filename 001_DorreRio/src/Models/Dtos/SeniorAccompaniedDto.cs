/*
 * Names a senior-accompanied option by code and name, with an active flag.
 */
namespace DorreRio.Models.Dtos
{
    public class SeniorAccompaniedDto
    {
        public string SeniorAccompaniedCode { get; set; }
        
        public string SeniorAccompaniedName { get; set; }
        
        public bool IsActive { get; set; }
    }
}
