/*
 * Holds the input for a TPOSM entry: quantity, feedback, the chosen media file and a placement
 * type. It derives from NotifiableDto so a bound view can follow changes to the media file.
 */
using DorreRio.Models.Dtos.Base;
using Plugin.Media.Abstractions;

namespace DorreRio.Models.Dtos.Trade
{
    public class CreateTPOSMDto : NotifiableDto
    {
        public int? Quantity { get; set; }

        public string Feedback { get; set; }

        private MediaFile mediaFile;
        public MediaFile MediaFile
        {
            get => mediaFile;
            set
            {
                // After storing the new file, a change is also raised for ShowAddImageText. That
                // property is computed from MediaFile and has no setter of its own to raise it, so
                // without this line a bound view would keep a stale value.
                SetProperty(ref mediaFile, value);
                OnPropertyChanged(nameof(ShowAddImageText));
            }
        }

        /// <summary>
        /// True while no media file is set, and false as soon as one is assigned.
        /// </summary>
        public bool ShowAddImageText => MediaFile == null;

        public TPOSMPPOSMTypeDto PlacementType { get; set; }
    }
}
