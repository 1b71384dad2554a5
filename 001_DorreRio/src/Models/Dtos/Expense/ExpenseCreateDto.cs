/*
 * Bindable form model for entering a new expense. Identity, date, remarks and the items collection
 * are plain properties, while visit type, area and fare raise PropertyChanged through an
 * equality-guarded setter. Picking a visit type that cannot select a distance clears the area
 * first, so a bound view never shows an area next to a type that disallows one.
 */
using DorreRio.Helpers;
using System;
using System.Text.Json.Serialization;
namespace DorreRio.Models.Dtos.Expense
{
    public class ExpenseCreateDto : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Starts with a fresh fare object, so ExpenseFare stays non-null until a caller assigns
        /// null.
        /// </summary>
        private ExpenseFareCreateDto expenseFare = new ExpenseFareCreateDto();
        private VisitTypeDto visitType;
        private DistanceDto expenseArea;

        public System.Guid ExpenseGuid { get; set; }
        public string UserEmail { get; set; }
        public System.DateTime ExpenseDate { get; set; }
        public string Remarks { get; set; }
        public VisitTypeDto VisitType
        {
		get => visitType;
		set
		{
	            // Runs before visitType is stored, so ExpenseArea's change event fires before
	            // VisitType's. For a null value, null == false is false, so the area is kept;
	            // clearing only happens for a non-null type whose CanSelectDistance is false.
	            if (value?.CanSelectDistance == false)
		    {
	                ExpenseArea = null;
		    }
		    SetProperty(ref visitType, value);
		}
	    }
        public DistanceDto ExpenseArea
        {
            get => expenseArea;
            set
            {
                SetProperty(ref expenseArea, value);
            }
        }
        public ExpenseFareCreateDto ExpenseFare
        {
            get => expenseFare;
            set
            {
                SetProperty(ref expenseFare, value);
            }
        }
        /// <summary>
        /// An auto-property, so replacing the whole collection instance raises no PropertyChanged
        /// from this object.
        /// </summary>
        public DorreRio.Helpers.ObservableCollectionFast<MiscellaneousItemCreateDto> MiscellaneousItems { get; set; } = new DorreRio.Helpers.ObservableCollectionFast<MiscellaneousItemCreateDto>();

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
            PropertyChanged?.Invoke(
                this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
