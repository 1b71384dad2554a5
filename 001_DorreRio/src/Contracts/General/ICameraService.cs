/*
 * Declares photo capture that returns a media file, with an overload that takes image options.
 */
using DorreRio.Models;
using Plugin.Media.Abstractions;
using System.Threading.Tasks;

namespace DorreRio.Contracts.General
{
    public interface ICameraService
    {
        Task<MediaFile> CapturePictureAsync();

        Task<MediaFile> CapturePictureAsync(ImageOptions imageOptions);
    }
}
