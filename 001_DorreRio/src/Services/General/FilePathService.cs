/*
 * Joins the given relative path onto the current user's documents folder to build a full path.
 */
using DorreRio.Contracts.General;
using System;
using System.IO;

namespace DorreRio.Services.General
{
    public class FilePathService : IFilePathService
    {
        public string GetPersonalFolderPath(string path)
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), path);
        }
    }
}
