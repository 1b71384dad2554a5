/*
 * A call report for an institute customer being created: project, department person, senior,
 * remark, work purpose, feedback, timestamps, location, image and a list of product entries. Only
 * Image notifies, through SetProperty.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System;
using System.ComponentModel;

namespace DorreRio.Models.Dtos.Trade
{
    public class CustomerCallReportInstituteCreateDto : INotifyPropertyChanged
    {
        private ImageCreateDto image;

        public Guid Guid { get; set; }
        public string UserEmail { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        /// <summary>
        /// The linked records are plain references set from outside, and changing them raises no
        /// PropertyChanged.
        /// </summary>
        public CustomerProjectDto CustomerProject { get; set; }
        public InstituteCustomerDepartmentPersonDto InstituteCustomerDepartmentPerson { get; set; }
        public SeniorAccompaniedDto SeniorAccompanied { get; set; }
        public RemarkDto RemarkItem { get; set; }
        public string WorkPurpose { get; set; }
        public string FeedBack { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }
        public LocationCreateDto Location { get; set; }
        public ImageCreateDto Image
        {
            get => image;
            set => SetProperty(ref image, value);
        }
        /// <summary>
        /// Has no initializer, so it is null until assigned; code that enumerates it must assign it
        /// first or check for null.
        /// </summary>
        public IEnumerable<CustomerCallReportInstituteProductCreateDto> CustomerCallReportInstituteProduct { get; set; }

        /// <summary>
        /// Returns false without storing when the default comparer finds the values equal.
        /// Otherwise it stores the value, runs onChanged and raises PropertyChanged.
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
