/*
 * Shows field-force attendance for the selected date as a grouped collection. InitializeAsync asks
 * the field-force services for attendance grouped for that date and appends the groups to
 * FieldForceCollection. A selection command is exposed to the view, and its action does nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using Xamarin.Forms;
using DorreRio.ViewModels.Analytics;
using DorreRio.Services;

namespace DorreRio.ViewModels.Analytics
{
    public class AnalyticsFieldForceAttendanceViewModel : BaseViewModel
    {
        private ICommand selectionChangedCommand;

        private readonly PageNavigationDetails _pageNavDetails;
        private readonly FieldForceServices _fieldForceServices;

        //Command
        public ICommand SelectionChangedCommand => selectionChangedCommand ?? (selectionChangedCommand = new Command<FieldForceAttendanceDto>(SelectionChangedAction));

        public GroupableObservableCollection<FieldForceAttendanceDto> FieldForceCollection { get; } =
            new GroupableObservableCollection<FieldForceAttendanceDto>();

        public AnalyticsFieldForceAttendanceViewModel(PageNavigationDetails pageNavDetails, INavigationService navigationService, FieldForceServices fieldForceServices) : base(navigationService)
        {
            Title = "Attendance";
            _pageNavDetails = pageNavDetails;
            _fieldForceServices = fieldForceServices;
        }

        public override async Task InitializeAsync()
        {
            await InitializeFieldForceCollection().ConfigureAwait(false);
        }

        private void SelectionChangedAction(FieldForceAttendanceDto fieldForce)
        {
        }

        private async Task InitializeFieldForceCollection()
        {
            // SelectedDateTime.Value throws InvalidOperationException when the navigation details
            // carry no date, so this view must be opened with a date set.
            var reportingDate = _pageNavDetails.SelectedDateTime.Value;
            // ConfigureAwait(true) resumes on the calling context before the bound collection is
            // changed below.
            var fieldForceAttendances = await _fieldForceServices.GetFieldForceAttendanceByGroupAsync(_pageNavDetails.SelectedDateTime.Value).ConfigureAwait(true);

            // A null result leaves the collection as it was, with no error shown.
            if (fieldForceAttendances == null)
                return;

            // AddRange appends to the existing groups, so the collection is not cleared first.
            FieldForceCollection.AddRange(fieldForceAttendances);
        }
    }
}
