// Stand-in for the Android head's IApplicationInformation: a device id made once and kept in
// the app's folder, and the phone's Android version.
using System;
using System.IO;
using DorreRio.Dependencies;

namespace PhoneHost.Dependencies
{
    internal sealed class ApplicationInformation : IApplicationInformation
    {
        public const string AndroidVersion = "11";

        private readonly string _idFile;

        public ApplicationInformation(string appFolder)
        {
            _idFile = Path.Combine(appFolder, "device-id");
        }

        public string DeviceId
        {
            get
            {
                if (File.Exists(_idFile)) return File.ReadAllText(_idFile).Trim();
                var id = Guid.NewGuid().ToString();
                File.WriteAllText(_idFile, id);
                return id;
            }
        }

        public string OSVersion => AndroidVersion;
    }
}
