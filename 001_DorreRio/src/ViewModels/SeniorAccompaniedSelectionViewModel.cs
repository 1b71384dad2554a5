/*
 * Lets the user pick several senior accompanied entries from a list and sends the picks back to
 * whoever opened it. InitializeAsync loads every record from the repository, maps them to DTOs,
 * fills the base collection and then preselects the records whose code was passed in. Done
 * broadcasts SelectedItems through MessagingCenter under "SeniorAccompaniedSelected" and then
 * navigates back. Back only navigates back, so no selection message is sent.
 */
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Models.Dtos;
using DorreRio.ViewModels.Base;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    public class SeniorAccompaniedSelectionViewModel : CollectionBaseViewModel<SeniorAccompaniedDto>
    {
        /// <summary>
        /// Codes chosen earlier. When this is null or empty, nothing is preselected.
        /// </summary>
        private readonly IEnumerable<string> _seniorAccompaniedCodes;
        private readonly ISeniorAccompaniedRepository _seniorAccompaniedRepository;
        private readonly IMapper _mapper;

        private ICommand _doneCommand;
        public ICommand DoneTapCommand => _doneCommand ??= new Command(DoneAction);

        private ICommand _backTapCommand;
        public ICommand BackTapCommand => _backTapCommand ??= new Command(BackAction);

        public SeniorAccompaniedSelectionViewModel(IEnumerable<string> seniorAccompaniedCodes, INavigationService navigationService, ISeniorAccompaniedRepository seniorAccompaniedRepository, IMapper mapper) : base(navigationService)
        {
            _seniorAccompaniedCodes = seniorAccompaniedCodes;
            _seniorAccompaniedRepository = seniorAccompaniedRepository;
            _mapper = mapper;
            Title = "Select Senior Accompanied";
            SelectionMode = SelectionMode.Multiple;
        }

        public override async Task InitializeAsync()
        {
            await InitializeSeniorAccompaniedCollectionAsync();
        }

        private async Task InitializeSeniorAccompaniedCollectionAsync()
        {
            var seniorAccompanied = await _seniorAccompaniedRepository.GetAllAsync();
            var seniorAccompaniedDto = _mapper.Map<IEnumerable<SeniorAccompaniedDto>>(seniorAccompanied);
            InitializeCollection(seniorAccompaniedDto);

            if (_seniorAccompaniedCodes == null || !_seniorAccompaniedCodes.Any())
            {
                return;
            }

            // Records are matched on SeniorAccompaniedCode. For codes {"A","C"} and records A, B
            // and C, only A and C are selected. Codes with no matching record are ignored.
            SelectedItemsObject.AddRange(seniorAccompaniedDto.Where(s => _seniorAccompaniedCodes.Contains(s.SeniorAccompaniedCode)));
        }

        private void DoneAction()
        {
            // The message goes out before navigation starts. The navigation task is not awaited.
            MessagingCenter.Send(this, "SeniorAccompaniedSelected", SelectedItems);
            _navigationService.NavigateBackAsync();
        }

        private void BackAction()
        {
            _navigationService.NavigateBackAsync();
        }
    }
}
