/*
 * Plain pair of an exception code and its name, with no SQLite attributes or key.
 */
namespace DorreRio.Entities
{
    public class ExceptionEntity
    {
        public string ExceptionCode { get; set; }
        public string ExceptionName { get; set; }
    }
}
