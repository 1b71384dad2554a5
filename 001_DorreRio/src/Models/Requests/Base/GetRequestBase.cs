/*
 * Base for query requests; subclasses inherit UserEmail and LevelCode.
 */
namespace DorreRio.Models.Requests.Base
{
    public class GetRequestBase
    {
        public string UserEmail { get; set; }
        public string LevelCode { get; set; }
    }
}
