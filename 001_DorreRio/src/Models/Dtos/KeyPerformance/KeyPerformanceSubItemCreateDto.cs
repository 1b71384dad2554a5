/*
 * Bindable sub-item of a key performance form. It holds a weightage and self and manager
 * assessments as fractions, and exposes display strings as percentages. WeightageAchieved scales
 * the weightage by the manager's score when one exists and by the self score otherwise. The
 * assessment setters also announce the dependent percentage strings, so bound labels refresh
 * together with the values.
 */
using DorreRio.Enums;
using System;
using System.Collections.Generic;

namespace DorreRio.Models.Dtos.KeyPerformance
{
    public class KeyPerformanceSubItemCreateDto : System.ComponentModel.INotifyPropertyChanged
    {
        private System.Guid _keyPerformanceSubItemGuid;
        private string _title;
        private double _weightage;
        private double _selfAssessment;
        private double? _managerAssessment;
        private string _remark;

        public System.Guid KeyPerformanceSubItemGuid
        {
            get => _keyPerformanceSubItemGuid;
            set => SetProperty(ref _keyPerformanceSubItemGuid, value);
        }
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }
        public string Description { get; set; }
        public KeyPerformanceValueType KeyPerformanceValueType { get; set; }
        public double Weightage
        {
            get => _weightage; set => SetProperty(ref _weightage, value);
        }
        /// <summary>
        /// Raises SelfAssessmentPercentage and WeightageAchievedPercentage after SetProperty, even
        /// when the value did not change.
        /// </summary>
        public double SelfAssessment { get => _selfAssessment; set { SetProperty(ref _selfAssessment, value);OnPropertyChanged(nameof(SelfAssessmentPercentage));OnPropertyChanged(nameof(WeightageAchievedPercentage)); } }
        public double? ManagerAssessment { get => _managerAssessment; set { SetProperty(ref _managerAssessment, value); OnPropertyChanged(nameof(ManagerAssessmentPercentage)); OnPropertyChanged(nameof(WeightageAchievedPercentage)); } }
        /// <summary>
        /// For example, Weightage 0.2, SelfAssessment 0.8 and no manager score give 0.16. Setting
        /// ManagerAssessment to 0.5 gives 0.1, and setting it back to null falls back to 0.16.
        /// </summary>
        public double WeightageAchieved => Weightage * (ManagerAssessment ?? SelfAssessment);
        public string Remarks { get => _remark; set => SetProperty(ref _remark, value); }

        /// <summary>
        /// Multiplies by 100 and rounds to two decimal places, so 0.123456 shows as "12.35%".
        /// </summary>
        public string WeightageAchievedPercentage => $"{System.Math.Round(WeightageAchieved * 100, 2)}%";
        public string WeightagePercentage => $"{System.Math.Round(Weightage * 100, 2)}%";
        public string SelfAssessmentPercentage => $"{System.Math.Round(SelfAssessment * 100, 2)}%";
        /// <summary>
        /// Shows "-" rather than "0%" when no manager score exists.
        /// </summary>
        public string ManagerAssessmentPercentage => ManagerAssessment.HasValue ?  $"{System.Math.Round(ManagerAssessment.GetValueOrDefault() * 100, 2)}%" : "-";
        /// <summary>
        /// Nothing in this class sets it, so it stays false unless a caller assigns it.
        /// </summary>
        public bool IsChanged { get; set; } = false;

        protected bool SetProperty<T>(ref T backingStore, T value,
    [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "",
            System.Action onChanged = null)
        {
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
