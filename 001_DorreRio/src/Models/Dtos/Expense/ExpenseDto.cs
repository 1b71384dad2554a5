/*
 * Expense DTOs. ExpenseDto is the read-side record, holding type, area, amounts, items and a
 * lazily built status icon. ExpenseFareCreateDto and MiscellaneousItemCreateDto are notifying form
 * models for entering amounts. The head, item and image DTOs describe miscellaneous allowance
 * heads and their attachments. The item and head types share one Icon string layout, split into
 * font family and glyph text, and they read a default colour from the running app's resources when
 * constructed.
 */
using DorreRio.Enums;
using System;
using System.Collections.Generic;
namespace DorreRio.Models.Dtos.Expense
{


    public class ExpenseDto
    {
        /// <summary>
        /// Backing field that StatusIcon fills on its first read.
        /// </summary>
        ApprovalStatusIconDto statusIcon;

        public System.Guid TravellingExpenseGuid { get; set; }
        public System.DateTime ExpenseDate { get; set; }
        public string Remarks { get; set; }
        public string ApprovalRemarks { get; set; }
        public string ApprovalRequiredBy { get; set; }
        public string NextApprovalLevelCode { get; set; }
        public bool CanEdit { get; set; }
        public bool ApprovalVisible { get; set; }

        public VisitTypeDto ExpenseType { get; set; }
        public DistanceDto ExpenseArea { get; set; }
        public ExpenseAmountDto ExpenseAmount { get; set; }
        public ICollection<ExpenseMiscellaneousItemDto> MiscellaneousItems { get; set; }
        public ApprovalStatusIconDto StatusIcon
        {
            get
            {
                // The first read builds an ApprovalStatusIconDto from a fixed glyph string and
                // caches it. Later reads return the same instance, and there is no setter to
                // replace it.
                if (statusIcon == null)
                {
                    statusIcon = new ApprovalStatusIconDto("\uf040");
                }
                return statusIcon;
            }
        }
    }

    /// <summary>
    /// Notifying fare form. Each of the five amounts and Remarks goes through the equality-guarded
    /// SetProperty, so assigning an unchanged value raises no event.
    /// </summary>
    public class ExpenseFareCreateDto : System.ComponentModel.INotifyPropertyChanged
    {
        private double fare;
        private double daily;
        private double exStation;
        private double nightStay;
        private double miscellaneous;
        private string remarks;
        public double Fare { get => fare; set => SetProperty(ref fare, value); }
        public double Daily { get => daily; set => SetProperty(ref daily, value); }
        public double ExStation { get => exStation; set => SetProperty(ref exStation, value); }
        public double NightStay
        {
            get => nightStay;
            set => SetProperty(ref nightStay, value);
        }
        public double Miscellaneous
        {
            get => miscellaneous;
            set => SetProperty(ref miscellaneous, value);
        }
        public string Remarks { get => remarks; set => SetProperty(ref remarks, value); }
        /// <summary>
        /// Sum of the five amounts, recomputed on every read. For example, Fare 80, Daily 200,
        /// ExStation 0, NightStay 500 and Miscellaneous 40 give 820; Remarks plays no part.
        /// </summary>
        public double Total => Daily + Fare + NightStay + Miscellaneous + ExStation;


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
        protected void OnPropertyChanged(
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this,
                new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }


    /// <summary>
    /// One image attached to a miscellaneous expense: its Guid, stored path and image type.
    /// </summary>
    public class ExpenseMiscellaneousImageDto
    {
        public System.Guid ExpenseImageGuid { get; set; }
        public string ImagePath { get; set; }
        public ExpenseMiscellaneousImageType ImageType { get; set; }
    }

    public class ExpenseMiscellaneousItemDto
    {
        public System.Guid MiscellaneousGuid { get; set; }
        public System.Guid MiscellaneousItemGuid { get; set; }
        public string Name { get; set; } = string.Empty;
        /// <summary>
        /// Icon packs a three-character font family, one separator character, then the glyph text.
        /// FontFamily takes characters 0 to 2 and IconText takes everything from index 4, so this
        /// default yields family "FAR". An Icon shorter than four characters makes IconText throw.
        /// </summary>
        public string Icon { get; set; } = "FAR-\uf128";
        /// <summary>
        /// Read from the running Xamarin.Forms application's resources during construction, so
        /// creating an instance needs Application.Current to be set and an AccentColor resource to
        /// exist.
        /// </summary>
        public Xamarin.Forms.Color IconColor { get; set; } = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["AccentColor"];
        public string FontFamily => Icon.Substring(0, 3);
        public string IconText => Icon.Substring(4, Icon.Length - 4);
        public string Remarks { get; set; }
        public int? ExpenseAmount { get; set; }
        public string ImageName { get; set; }
    }

    public class ExpenseTypeDto
    {

        public string VisitTypeCode { get; set; }
        public string VisitType { get; set; }
        public bool CanSelectArea { get; set; }
    }

    public class MiscellaneousHeadDto
    {
        public System.Guid MiscellaneousItemGuid { get; set; }
        public System.Guid AllowanceTypeGuid { get; set; }
        public string MiscellaneousTitle { get; set; }
        public string Description { get; set; }
        public int DefaultAmount { get; set; }
        /// <summary>
        /// A nullable cap, while DefaultAmount is a plain int that always has a value.
        /// </summary>
        public int? MaximumValue { get; set; }
        public string Icon { get; set; } = "FAL-\uf21d";
        public Xamarin.Forms.Color IconColor { get; set; } = (Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources["AccentColor"];
        public string FontFamily => Icon.Substring(0, 3);
        public string IconText => Icon.Substring(4, Icon.Length - 4);
    }

    /// <summary>
    /// Form row for one miscellaneous expense, whose Amount is clamped between bounds fixed at
    /// construction.
    /// </summary>
    public class MiscellaneousItemCreateDto : System.ComponentModel.INotifyPropertyChanged
    {
        private readonly int _maxAmount;
        private readonly int _minAmount;
        private double amount;

        /// <summary>
        /// The bounds default to 0 and int.MaxValue, so an item built without arguments only
        /// rejects negative amounts.
        /// </summary>
        public MiscellaneousItemCreateDto(int maxAmount = int.MaxValue, int minAmount = 0)
        {
            _maxAmount = maxAmount;
            _minAmount = minAmount;
        }

        public System.Guid MiscellaneousGuid { get; set; }
        public System.Guid MiscellaneousItemGuid { get; set; }
        public string MiscellaneousTitle { get; set; }
        public MiscellaneousHeadDto MiscellaneousType { get; set; }
        /// <summary>
        /// No default value here, unlike ExpenseMiscellaneousItemDto, so Icon must be assigned
        /// before FontFamily or IconText is read, or they throw on null.
        /// </summary>
        public string Icon { get; set; }
        public Xamarin.Forms.Color IconColor { get; set; }
        public string FontFamily => Icon.Substring(0, 3);
        public string IconText => Icon.Substring(4, Icon.Length - 4);
        public bool IsNew { get; set; }
        public string Remarks { get; set; }
        public double Amount
        {
            get => amount;
            set
            {
                // Clamps into the range from min to max. With max 500 and min 0, setting 750
                // stores 500 and setting -20 stores 0. NaN fails both comparisons and is stored as
                // is. This setter bypasses SetProperty, so PropertyChanged fires on every
                // assignment, even an unchanged one.
                var value_ = value;
                if (value_ > _maxAmount)
                    value_ = _maxAmount;
                else if (value_ < _minAmount)
                    value_ = _minAmount;

                amount = value_;
                OnPropertyChanged(nameof(Amount));
            }
        }
        public ExpenseMiscellaneousImageDto Image { get; set; }


        protected bool SetProperty<T>(ref T backingStore, T value,
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this,
                new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
