/*
 * Pairs one file type string with a list of file name strings.
 */
using System.Collections.Generic;

namespace DorreRio.Json
{
    public class FileDownloadReq
    {
        public string FileType { get; set; }
        public List<string> FileNames { get; set; }
    }
}
