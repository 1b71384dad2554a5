/*
 * Pairs an exception code with its display name.
 */
namespace DorreRio.Models.Dtos
{
    public class ExceptionDto
    {
        public string ExceptionCode { get; set; }
        public string ExceptionName { get; set; }
    }
}
