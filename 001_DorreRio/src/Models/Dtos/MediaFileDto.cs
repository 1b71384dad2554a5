/*
 * Pairs a file name with a file path. One constructor leaves both null and the other sets both.
 */
namespace DorreRio.Models.Dtos
{
    public class MediaFileDto
    {
        public string FileName { get; set; }

        public string FilePath { get; set; }

        public MediaFileDto()
        {

        }

        public MediaFileDto(string fileName, string filePath)
        {
            FileName = fileName;
            FilePath = filePath;
        }
    }
}
