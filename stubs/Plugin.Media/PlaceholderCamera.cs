// Stand-in for the Plugin.Media package (Xam.Plugin.Media): there is no camera here, so taking a photo
// writes a blank 1x1 grey JPEG into the app's folder and returns it.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media
{
    internal class PlaceholderCamera : IMedia
    {
        public async Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify);
            Directory.CreateDirectory(folder);
            var name = string.IsNullOrEmpty(options?.Name) ? Guid.NewGuid().ToString() : Path.GetFileName(options.Name);
            if (!Path.HasExtension(name))
            {
                name += ".jpg";
            }
            var path = Path.Combine(folder, name);
            await File.WriteAllBytesAsync(path, BuildJpeg()).ConfigureAwait(false);
            return new MediaFile(path);
        }

        // Baseline greyscale JPEG, one 8x8 block whose coefficients are all zero (mid grey), cropped to 1x1.
        private static byte[] BuildJpeg()
        {
            var jpeg = new MemoryStream();
            jpeg.Write(new byte[] { 0xFF, 0xD8 });                                  // SOI
            jpeg.Write(new byte[] { 0xFF, 0xDB, 0x00, 0x43, 0x00 });                // DQT, table 0
            for (var i = 0; i < 64; i++)
            {
                jpeg.WriteByte(1);
            }
            jpeg.Write(new byte[] { 0xFF, 0xC0, 0x00, 0x0B, 0x08, 0x00, 0x01, 0x00, 0x01, 0x01, 0x01, 0x11, 0x00 }); // SOF0 1x1, 1 component
            WriteSingleCodeHuffmanTable(jpeg, 0x00);                                // DC table 0: category 0
            WriteSingleCodeHuffmanTable(jpeg, 0x10);                                // AC table 0: end of block
            jpeg.Write(new byte[] { 0xFF, 0xDA, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3F, 0x00 }); // SOS
            jpeg.WriteByte(0x3F);                                                   // bits 0 (DC 0), 0 (EOB), padded with ones
            jpeg.Write(new byte[] { 0xFF, 0xD9 });                                  // EOI
            return jpeg.ToArray();
        }

        // One symbol (0x00) with the one-bit code "0".
        private static void WriteSingleCodeHuffmanTable(Stream jpeg, byte classAndId)
        {
            jpeg.Write(new byte[] { 0xFF, 0xC4, 0x00, 0x14, classAndId, 0x01 });
            jpeg.Write(new byte[15]);
            jpeg.WriteByte(0x00);
        }
    }
}
