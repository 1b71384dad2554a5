/*
 * Platform contract for files grouped by FileType. It lists files as FileMetaData and counts them
 * per type or overall. It also deletes, moves a path into a type, syncs a list of names for a
 * type, checks whether a path exists, and builds an assets URL.
 */
using DorreRio.Helpers;
using DorreRio.Models;
using System;
using System.Collections.Generic;

namespace DorreRio.Dependencies
{
    public interface IFileManager
    {
        bool DeleteFile(FileType fileType, string fileName);

        List<FileMetaData> GetFiles(FileType fileType);

        int GetFileCount(FileType fileType);

        /// <summary>
        /// Takes no FileType, unlike GetFileCount, so it counts across all types.
        /// </summary>
        int GetAllFileCount();

        bool MoveFile(string filePath, FileType fileType);

        void SyncFiles(List<String> files, FileType type);

        string GetAssetsUrl(string path = "");

        bool FileExists(string filePath);
    }
}
