/*
 * A customer call report being created, with visit status, accompanying senior, remark, feedback,
 * location, timestamps and an image. VisitStatus and Image raise PropertyChanged through
 * SetProperty, and the other properties are plain.
 */
using DorreRio.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DorreRio.Models.Dtos.Trade
{
    public class CustomerCallReportCreateDto : INotifyPropertyChanged
    {
        private ImageCreateDto image;
        /// <summary>
        /// Starts as Proceed, so a new report has that status until it is changed; null is allowed
        /// and counts as a change.
        /// </summary>
        private TradeVisitStatuses? visitStatus = TradeVisitStatuses.Proceed;

        public Guid CustomerCallReportCreateGuid { get; set; }
        public string AppUserEmail { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public TradeVisitStatuses? VisitStatus
        {
            get => visitStatus;
            set => SetProperty(ref visitStatus, value);
        }
        public SeniorAccompaniedDto SeniorAccompanied { get; set; }
        public RemarkDto RemarkItem { get; set; }
        public string VisitorFeedback { get; set; }
        public LocationCreateDto Location { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime CalculatedCreatedAt { get; set; }
        /// <summary>
        /// Assigning the same instance again raises nothing; a value the default comparer finds
        /// different, including null, raises PropertyChanged for Image.
        /// </summary>
        public ImageCreateDto Image
        {
            get => image;
            set => SetProperty(ref image, value);
        }

        /// <summary>
        /// Compares, stores, runs onChanged, then notifies, in that order, and returns whether the
        /// value changed.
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
