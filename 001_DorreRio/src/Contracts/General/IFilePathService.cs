/*
 * Declares one method that takes a path and returns a personal-folder path string.
 */
namespace DorreRio.Contracts.General
{
    public interface IFilePathService
    {
        string GetPersonalFolderPath(string path);
    }
}
