/*
 * One graph point: an OrderBy key, a name and a value, all strings.
 */
namespace DorreRio.Models.Dtos
{
    public class TopSaleGraphValuesDto
    {
        public string OrderBy { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }
    }
}
