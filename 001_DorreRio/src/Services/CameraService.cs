/*
 * Takes a photo with the device camera once camera permission is granted and returns the captured
 * media file. The parameterless overload fills in defaults (quality 40, largest side 1920 pixels)
 * and passes them to the options overload. That overload throws when permission is refused and
 * otherwise maps the options onto the media plugin's capture options.
 */
using System;
using System.Threading.Tasks;
using DorreRio.Contracts.General;
using DorreRio.Exceptions;
using DorreRio.Models;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;

namespace DorreRio.Services;

public class CameraService : ICameraService
{
    private readonly IPermissionService _permissionService;
    private readonly IDialogService _dialogService;

    public CameraService(IPermissionService permissionService, IDialogService dialogService)
    {
        _permissionService = permissionService;
        _dialogService = dialogService;
    }

    public async Task<MediaFile> CapturePictureAsync()
    {
        var imageOptions = new ImageOptions { CompressionQuality = 40, MaxWidthHeight = 1920 };
        return await CapturePictureAsync(imageOptions);
    }

    public async Task<MediaFile> CapturePictureAsync(ImageOptions imageOptions)
    {
        // A false result stops here, before the camera is opened.
        if (!await _permissionService.RequirePermissionAsync<Permissions.Camera>("Camera permission required to capture picture"))
        {
            throw new PermissionRequiredException<Permissions.Camera>();
        }

        var media = CrossMedia.Current;

        // PhotoSize.MaxWidthHeight makes the plugin apply MaxWidthHeight; a new GUID gives each
        // capture a distinct file name.
        var mediaOptions = new StoreCameraMediaOptions
        {
            CompressionQuality = imageOptions.CompressionQuality,
            MaxWidthHeight = imageOptions.MaxWidthHeight,
            PhotoSize = PhotoSize.MaxWidthHeight,
            Name = Guid.NewGuid().ToString()
        };

        // ConfigureAwait(true) resumes on the captured context.
        var file = await media.TakePhotoAsync(mediaOptions).ConfigureAwait(true);

        return file;
    }
}
