using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using DorreRio.Bootstrap;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Dependencies;
using DorreRio.Helpers;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace DorreRio.Services
{
    /// <summary>
    /// Sends the pictures waiting in the upload folder and keeps the PDF and video folders in line
    /// with the PdfList and VideoList tables. Files live in IFileManager's per-FileType folders.
    /// </summary>
    public class FileManager
    {
        // Relative to the V1 API base, like the other RestClient paths.
        private const string UploadEndpoint = "media/upload";
        private const string PartialFileExtension = ".part";

        // Shared by all instances, so overlapping calls run one after another instead of sending
        // the same file twice.
        private static readonly SemaphoreSlim UploadLock = new SemaphoreSlim(1, 1);
        private static readonly SemaphoreSlim DownloadLock = new SemaphoreSlim(1, 1);
        private static readonly HttpClient DownloadClient = new HttpClient { Timeout = TimeSpan.FromMinutes(10) };

        private static IFileManager DeviceFiles => DependencyService.Get<IFileManager>();

        /// <summary>
        /// Uploads every file of the given type, one multipart request each, deleting each file
        /// the server accepted; the rest stay for the next call.
        /// </summary>
        public async Task UploadFiles(FileType fileType = FileType.ImagesUp)
        {
            if (!ConnectivityService.HasInternetAccess)
            {
                return;
            }

            await UploadLock.WaitAsync().ConfigureAwait(false);
            try
            {
                // RestClient.UploadFile blocks, so the pass runs off the caller's thread.
                await Task.Run(() => UploadPendingFiles(fileType)).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                UploadLock.Release();
            }
        }

        /// <summary>
        /// The number of pictures still waiting to be uploaded.
        /// </summary>
        public int GetAllFileCount() => DeviceFiles.GetFileCount(FileType.ImagesUp);

        public async Task DownloadPDFFiles()
        {
            var fileNames = await AppContainer.Resolve<IPdfMediaRepository>().GetAllPdfNameAsync().ConfigureAwait(false);
            await DownloadFilesAsync(fileNames, FileType.Pdf).ConfigureAwait(false);
        }

        public async Task DownloadVideoFiles()
        {
            var fileNames = await AppContainer.Resolve<VideoServices>().GetAllVideoNames().ConfigureAwait(false);
            await DownloadFilesAsync(fileNames, FileType.Video).ConfigureAwait(false);
        }

        private static void UploadPendingFiles(FileType fileType)
        {
            var restClient = new RestClient();
            foreach (var file in DeviceFiles.GetFiles(fileType))
            {
                using (var content = new MultipartFormDataContent())
                {
                    var fileContent = new ByteArrayContent(file.BytesData);
                    fileContent.Headers.ContentType = MediaTypeHeaderValue.TryParse(file.MimeType, out var mimeType)
                        ? mimeType
                        : new MediaTypeHeaderValue("application/octet-stream");
                    content.Add(fileContent, "file", file.FileName);

                    if (restClient.UploadFile(content, UploadEndpoint))
                    {
                        DeviceFiles.DeleteFile(fileType, file.FileName);
                    }
                }
            }
        }

        /// <summary>
        /// Downloads each listed file not yet on the device (a name relative to the API base, or
        /// a full address), then removes local files of that type no longer listed.
        /// </summary>
        private static async Task DownloadFilesAsync(IEnumerable<string> sources, FileType fileType)
        {
            // Null means the table could not be read; local files are kept.
            if (sources == null)
            {
                return;
            }

            await DownloadLock.WaitAsync().ConfigureAwait(false);
            try
            {
                var sessionService = AppContainer.Resolve<ISessionService>();
                var folder = AppContainer.Resolve<IFilePathService>().GetPersonalFolderPath(fileType.ToString());
                Directory.CreateDirectory(folder);

                var fileNames = new List<string>();
                foreach (var source in sources.Where(s => !string.IsNullOrWhiteSpace(s)).Distinct())
                {
                    var fileName = Path.GetFileName(source);
                    fileNames.Add(fileName);

                    var filePath = Path.Combine(folder, fileName);
                    if (File.Exists(filePath))
                    {
                        continue;
                    }

                    try
                    {
                        using (var response = await DownloadClient.GetAsync(sessionService.GetApiUri(source), HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false))
                        {
                            response.EnsureSuccessStatusCode();
                            // Written aside first, so a broken download is never taken as present.
                            using (var stream = File.Create(filePath + PartialFileExtension))
                            {
                                await response.Content.CopyToAsync(stream).ConfigureAwait(false);
                            }
                        }

                        File.Move(filePath + PartialFileExtension, filePath);
                    }
                    catch (Exception ex)
                    {
                        Crashes.TrackError(ex);
                    }
                }

                DeviceFiles.SyncFiles(fileNames, fileType);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
            finally
            {
                DownloadLock.Release();
            }
        }
    }
}
