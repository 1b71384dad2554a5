/*
 * Identifies one field-force member by code, name, email address and level code.
 */
namespace DorreRio.Models.Dtos
{
    public class FieldForceDto
    {
        public string FieldForceCode { get; set; }

        public string FieldForceName { get; set; }

        public string EmailAddress { get; set; }

        public string LevelCode { get; set; }
    }
}
