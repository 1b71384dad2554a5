// Stand-in for the Xamarin.Essentials package: the camera and the gallery. Both write a blank
// placeholder picture (1x1 white PNG) into the app's folder and return it.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// This carries only FullPath. The Essentials FileResult also has FileName, ContentType and
    /// OpenReadAsync.
    /// </summary>
    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }

    public static class MediaPicker
    {
        /// <summary>
        /// Neither method takes MediaPickerOptions, and neither ever gives null as Essentials does
        /// on cancel. Each call writes a new file.
        /// </summary>
        public static Task<FileResult> CapturePhotoAsync() => Task.FromResult(WritePlaceholder("IMG"));

        public static Task<FileResult> PickPhotoAsync() => Task.FromResult(WritePlaceholder("PICK"));

        private static FileResult WritePlaceholder(string prefix)
        {
            var path = Path.Combine(AppFolder.Path, $"{prefix}_{DateTime.Now:yyyyMMdd_HHmmss}_{Guid.NewGuid():N}.png");
            File.WriteAllBytes(path, BlankPng());
            return new FileResult(path);
        }

        private static byte[] BlankPng()
        {
            using var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            // 1x1, 8-bit RGB, no interlace.
            WriteChunk(png, "IHDR", new byte[] { 0, 0, 0, 1, 0, 0, 0, 1, 8, 2, 0, 0, 0 });
            using (var pixels = new MemoryStream())
            {
                using (var zlib = new ZLibStream(pixels, CompressionLevel.Optimal, true))
                {
                    zlib.Write(new byte[] { 0, 0xFF, 0xFF, 0xFF });
                }
                WriteChunk(png, "IDAT", pixels.ToArray());
            }
            WriteChunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var typeAndData = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type, 0, 4, typeAndData, 0);
            data.CopyTo(typeAndData, 4);
            WriteBigEndian(png, (uint)data.Length);
            png.Write(typeAndData);
            WriteBigEndian(png, Crc32(typeAndData));
        }

        private static void WriteBigEndian(Stream stream, uint value)
        {
            stream.Write(new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value });
        }

        private static uint Crc32(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in bytes)
            {
                crc ^= b;
                for (var i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return ~crc;
        }
    }
}
