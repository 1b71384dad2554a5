/*
 * Contract pairing a start and a stop for audio and for video recording, plus image capture and
 * camera disposal.
 */
namespace DorreRio.Dependencies
{
    public interface IMediaManager
    {
        void StartAudioRecording(string fileName);
        void StopAudioRecording();

        /// <summary>
        /// Video start and image capture return bool, while audio start returns void. The noAudio
        /// flag defaults to false.
        /// </summary>
        bool StartVideoRecording(string videoName, bool noAudio = false);
        void StopVideoRecording();

        bool CaptureImage(string imageName);
        void DisposeCamera();
    }
}
