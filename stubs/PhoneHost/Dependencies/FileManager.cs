// Stand-in for the Android head's IFileManager: one folder per FileType (named after the member)
// in the app's folder; the web assets are those shipped beside the program (the APK's assets).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorreRio.Dependencies;
using DorreRio.Helpers;
using DorreRio.Models;

namespace PhoneHost.Dependencies
{
    internal sealed class FileManager : IFileManager
    {
        private readonly string _appFolder;

        public FileManager(string appFolder)
        {
            _appFolder = appFolder;
        }

        public bool DeleteFile(FileType fileType, string fileName)
        {
            var path = Path.Combine(Folder(fileType), fileName);
            if (!File.Exists(path)) return false;
            File.Delete(path);
            return true;
        }

        public List<FileMetaData> GetFiles(FileType fileType)
        {
            return Files(fileType).Select(f => new FileMetaData
            {
                FileName = Path.GetFileName(f),
                MimeType = MimeType(f),
                BytesData = File.ReadAllBytes(f)
            }).ToList();
        }

        public int GetFileCount(FileType fileType)
        {
            return Files(fileType).Length;
        }

        /// <summary>
        /// The files waiting for upload: those in the *Up folders.
        /// </summary>
        public int GetAllFileCount()
        {
            return Enum.GetValues<FileType>().Where(t => t.ToString().EndsWith("Up")).Sum(GetFileCount);
        }

        public bool MoveFile(string filePath, FileType fileType)
        {
            try
            {
                File.Move(filePath, Path.Combine(Folder(fileType), Path.GetFileName(filePath)), true);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the local files of that type whose names are not in the list.
        /// </summary>
        public void SyncFiles(List<string> files, FileType type)
        {
            var keep = new HashSet<string>(files.Select(Path.GetFileName));
            foreach (var file in Files(type).Where(f => !keep.Contains(Path.GetFileName(f))))
            {
                File.Delete(file);
            }
        }

        public string GetAssetsUrl(string path = "")
        {
            return new Uri(Path.Combine(AppContext.BaseDirectory, "Assets") + "/" + (path ?? "")).AbsoluteUri;
        }

        public bool FileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        private string Folder(FileType fileType)
        {
            return Directory.CreateDirectory(Path.Combine(_appFolder, fileType.ToString())).FullName;
        }

        private string[] Files(FileType fileType)
        {
            return Directory.GetFiles(Folder(fileType));
        }

        private static string MimeType(string file)
        {
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".png": return "image/png";
                case ".pdf": return "application/pdf";
                case ".mp4": return "video/mp4";
                case ".mp3": return "audio/mpeg";
                default: return "application/octet-stream";
            }
        }
    }
}
