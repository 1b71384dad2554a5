/*
 * Lists TPOSM placement types as single-select rows and opens a popup for whichever row the user
 * picks. The title and selection mode are set in the constructor, and InitializeAsync then fills
 * the collection with one CreateTPOSMDto for each type returned by the TPOSM type service. A
 * selection passes the navigation detail dictionary and the chosen row to
 * TPOSMItemCreatePopupViewModel. The Save and Back commands both only navigate back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DorreRio.Contracts.Data.Trade;
using DorreRio.Contracts.General;
using DorreRio.Models.Dtos.Trade;
using DorreRio.ViewModels.Base;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Trade
{
    public class TPOSMCreateViewModel : CollectionBaseViewModel<CreateTPOSMDto>
    {
        private ICommand saveCommand;
        private ICommand backCommand;

        private readonly Dictionary<string, string> _navigationDetail;
        private readonly ITPOSMPPOSMTypeService _tPOSMPPOSMTypeService;

        public ICommand SaveCommand => saveCommand ?? (saveCommand = new Command(SaveAction));
        public ICommand BackCommand => backCommand ?? (backCommand = new Command(BackAction));

        public TPOSMCreateViewModel(
            INavigationService navigationService,
            Dictionary<string, string> navigationDetail,
            ITPOSMPPOSMTypeService tPOSMPPOSMTypeService)
            : base(navigationService)
        {
            _navigationDetail = navigationDetail;
            _tPOSMPPOSMTypeService = tPOSMPPOSMTypeService;
            SelectionMode = SelectionMode.Single;
            Title = "TPOSM Product";
        }

        public override async Task InitializeAsync()
        {
            await InitializeTposmCollectionAsync();
        }

        public override async void SelectionChangedAction(CreateTPOSMDto item)
        {
            // The navigation detail dictionary and the tapped row are passed to
            // TPOSMItemCreatePopupViewModel as they are.
            await _navigationService.ShowPopupAsync<TPOSMItemCreatePopupViewModel>(_navigationDetail, item);
        }

        private void SaveAction()
        {
            // Calls NavigateBackAsync without awaiting it, exactly as BackAction does.
            _navigationService.NavigateBackAsync();
        }

        private void BackAction()
        {
            _navigationService.NavigateBackAsync();
        }

        private async Task InitializeTposmCollectionAsync()
        {
            // Each placement type becomes one row with only PlacementType set; Select is deferred,
            // so InitializeCollection receives an unevaluated sequence.
            var dailyTask = (await _tPOSMPPOSMTypeService.GetTPOSMList()).Select(type => new CreateTPOSMDto
            {
                PlacementType = type,
            });

            InitializeCollection(dailyTask);
        }
    }
}
