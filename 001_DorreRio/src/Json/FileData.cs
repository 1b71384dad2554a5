/*
 * Holds one file's MIME type, name and content as strings.
 */
namespace DorreRio.Json
{
    public class FileData
    {
        public string Mimetype { get; set; }
        public string Filename { get; set; }
        public string Content { get; set; }
    }
}
