/*
 * Holds the doctor list page's application-state service, database manager and view model; being
 * readonly, these fields can be assigned only during construction.
 */
using DorreRio.Models.Enums;
using DorreRio.Services.Interfaces;
using DorreRio.ViewModels.ViewModelCollection;

namespace DorreRio.Views
{
    public partial class DoctorListPage
    {
        #region Variables
        readonly IMyApplicationState _myApplicationState;
        readonly IDataBaseManager _dataBaseManager;
        readonly DoctorListPageViewModel _doctorListPageViewModel;
        #endregion
    }
}
