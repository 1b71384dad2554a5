/*
 * Pairs a remark code with its remark text.
 */
namespace DorreRio.Models.Dtos
{
    public class RemarkDto
    {
        public string RemarkCode { get; set; }

        public string Remark { get; set; }
    }
}
