using DorreRio.Contracts.General;

namespace DorreRio.ViewModels
{
    /// <summary>
    /// Backs CustomerManagementPage, the "Customer Share" entry of the management menu; the page
    /// holds no state, so neither does this.
    /// </summary>
    public class CustomerManagementViewModel : BaseViewModel
    {
        public CustomerManagementViewModel(INavigationService navigationService) : base(navigationService)
        {
        }
    }
}
