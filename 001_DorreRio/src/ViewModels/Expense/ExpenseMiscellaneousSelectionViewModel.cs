/*
 * Popup listing the miscellaneous expense heads the user can choose from, leaving out any head
 * whose GUID was passed in. Choosing a head closes the popup with that head as the result.
 * InitializeAsync must run before the list shows anything, because the constructor only stores the
 * service and the GUID list.
 */
using DorreRio.Contracts.Data;
using DorreRio.Helpers;
using DorreRio.Models.Dtos.Expense;
using DorreRio.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Expense
{
    public class ExpenseMiscellaneousSelectionViewModel : PopupBaseViewModel
    {
        #region Backing Fields

        private readonly IMiscellaneousHeadService _miscellaneousHeadService;
        /// <summary>
        /// GUIDs of heads to leave out of the list; the head filter compares each head's
        /// MiscellaneousItemGuid against it.
        /// </summary>
        private readonly IEnumerable<Guid> _miscellaneousGuids;
        private ICommand selectionChangedCommand;

        #endregion Backing Fields

        #region Constructors

        public ExpenseMiscellaneousSelectionViewModel(IMiscellaneousHeadService miscellaneousHeadService, List<Guid> MiscellaneousGuids)
        {
            _miscellaneousHeadService = miscellaneousHeadService;
            _miscellaneousGuids = MiscellaneousGuids;
            Title = "Miscellaneous Items";
        }

        #endregion Constructors

        #region Binding properties

        public ObservableCollectionFast<MiscellaneousHeadDto> MiscellaneousItemCollection { get; private set; } = new ObservableCollectionFast<MiscellaneousHeadDto>();

        #endregion Binding properties

        #region Commands

        public ICommand SelectionChangedCommand => selectionChangedCommand ?? (selectionChangedCommand = new Command<MiscellaneousHeadDto>(SelectionChangedAction));

        #endregion Commands

        #region Overrides

        public override async Task InitializeAsync()
        {
            await InitializeMiscellaneousHeadsCollection();
        }

        #endregion Overrides

        #region private helper methods

        /// <summary>
        /// A null selection is ignored, so the popup closes only when a real head is chosen.
        /// </summary>
        private void SelectionChangedAction(MiscellaneousHeadDto item)
        {
            if (item == null)
            {
                return;
            }

            _miscellaneousGuids.Append(item.MiscellaneousItemGuid);
            DismissPopup(item);
        }

        private async Task<IEnumerable<MiscellaneousHeadDto>> GetMiscellaneousItemAsync()
        {
            return await _miscellaneousHeadService.GetAllMiscellaneousHeadsAsyncFiltered();
        }

        #region Initialize collection

        private async Task InitializeMiscellaneousHeadsCollection()
        {
            var headCollection = await GetMiscellaneousItemAsync();
            // A null service result leaves the list empty.
            if (headCollection == null)
            {
                return;
            }
                

            // The filter is deferred, so it is evaluated once by Any and again when the items are
            // added.
            var miscellaneousItemCollection = headCollection.Where(misc => !_miscellaneousGuids.Contains(misc.MiscellaneousItemGuid));
            if (miscellaneousItemCollection == null || !miscellaneousItemCollection.Any())
            {
                // If every head is excluded, nothing is added and the list stays empty.
                return;
            }
                

            MiscellaneousItemCollection.AddRange(miscellaneousItemCollection);
        }

        #endregion Initialize collection

        #endregion private helper methods
    }
}
