/*
 * A PPOSM record being created for a customer: installation and shelf type, the chosen type item,
 * quantity, feedback, pre and post images, location and timestamps.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace DorreRio.Models.Dtos.Trade
{
   /// <summary>
   /// This class declares INotifyPropertyChanged, so bindings listen to the
   /// PropertyChanged raised by the two image setters.
   /// </summary>
   public class PPOSMCreateDto : INotifyPropertyChanged
    {
        private ImageCreateDto preImage;
        private ImageCreateDto postImage;

        public Guid Guid { get; set; }
        public string UserEmail { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string InstallationType { get; set; }
        public string ShelfType { get; set; }
        /// <summary>
        /// The property name starts in lower case and matches its type name; bindings and
        /// serializers see it under this exact name.
        /// </summary>
        public TPOSMPPOSMTypeDto tPOSMPPOSMTypeDto { get; set; }
        /// <summary>
        /// Nullable, so a blank quantity stays null rather than 0.
        /// </summary>
        public int? Quantity { get; set; }
        public string FeedBack { get; set; }
        /// <summary>
        /// PreImage and PostImage each raise PropertyChanged under their own name when set to a
        /// value the default comparer finds different, so a view can refresh one image without the
        /// other.
        /// </summary>
        public ImageCreateDto PreImage
        {
            get => preImage;
            set => SetProperty(ref preImage, value);
        }
        public ImageCreateDto PostImage
        {
            get => postImage;
            set => SetProperty(ref postImage, value);
        }
        public LocationCreateDto Location { get; set; }
        public DateTime CreatedMobileDateTime { get; set; }
        public DateTime CalculatedCreatedMobileDateTime { get; set; }
        /// <summary>
        /// Returns false without storing when the values are equal. Otherwise it stores the value,
        /// runs onChanged, then raises the event.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "") => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
