/*
 * Survey data about a customer: the contact person and their contact details, education,
 * designation, license, worker count, up to five nearby doctors with specialities, location and
 * timestamps.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace DorreRio.Models.Dtos.Trade
{
    public class CustomerSurveyCreateDto
    {
        /// <summary>
        /// Nullable, unlike Guid, so the numeric Id can be left empty.
        /// </summary>
        public int? Id { get; set; }

        public Guid Guid { get; set; }
        public string UserEmail { get; set; }
        public string CustomerCode { get; set; }
        public string CustomerName { get; set; }
        public string NameOfPerson { get; set; }
        public string ContactNo { get; set; }
        public string CustomerEmailAddress { get; set; }
        public string Education { get; set; }
        public string Designation { get; set; }
        /// <summary>
        /// Declared as int? rather than bool, so it holds any number or null; this class gives no
        /// meaning to particular values.
        /// </summary>
        public int? IsDiplomaHolder { get; set; }
        public string LicenseNo { get; set; }
        public int? NoOfWorker { get; set; }
        /// <summary>
        /// Five fixed numbered pairs. Each doctor name goes with the speciality of the same number,
        /// and there is no slot for a sixth doctor.
        /// </summary>
        public string NearByDoctor1 { get; set; }
        public string NearByDoctorSpeciality1 { get; set; }  
        public string NearByDoctor2 { get; set; }
        public string NearByDoctorSpeciality2 { get; set; }
        public string NearByDoctor3 { get; set; }
        public string NearByDoctorSpeciality3 { get; set; }
        public string NearByDoctor4 { get; set; }
        public string NearByDoctorSpeciality4 { get; set; }
        public string NearByDoctor5 { get; set; }
        public string NearByDoctorSpeciality5 { get; set; }
        public LocationCreateDto Location { get; set; }
        public DateTime CreatedMobileDatetime { get; set; }
        public DateTime CalculatedCreatedMobileDatetime { get; set; }
        /// <summary>
        /// Stores the value and raises PropertyChanged only when the default comparer finds it
        /// different; onChanged runs first.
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
