/*
 * Backs an expense-creation screen: it is built with the source expense, its date, navigation
 * details and a manual-edit flag, and InitializeAsync loads visit types, subscribes to distance
 * selections and maps the source expense into the editable Expense. Changing the visit type or
 * receiving a "DistanceSelected" message asks the fare endpoint for a fare and stores it in
 * Expense.ExpenseFare. Miscellaneous items are added through a selection popup, given images
 * through another popup, and removed either locally or through the API. Saving checks the distance
 * against the visit type, asks for an approval decision or an approval request, moves attached
 * images, posts the request and navigates back on success.
 */
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Dependencies;
using DorreRio.Enums;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Expense;
using DorreRio.Models.Requests.Expense;
using DorreRio.Models.Response.Expense;
using DorreRio.ViewModels.Schedule;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LanriZa.HttpClient;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Expense
{
    public class ExpenseCreateViewModel : BaseViewModel
    {
        #region Private readonly variables

        private readonly IMapper _mapper;
        private readonly IExpenseService _expenseService;
        private readonly IVisitTypeService _visitTypeService;
        private readonly IHttpClientService _httpService;
        private readonly ISessionService _sessionService;
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Stamped onto both the fare request and the saved expense; set once in the constructor.
        /// </summary>
        private readonly DateTime _expenseDateTime;
        /// <summary>
        /// Source expense that seeds Expense on initialization; its NextApprovalLevelCode decides
        /// which approval prompt the save shows.
        /// </summary>
        private readonly ExpenseDto _expense;
        /// <summary>
        /// Supplies the field-force email and level code for fare requests, and its LevelCode is
        /// compared with the expense's next approval level when saving.
        /// </summary>
        private readonly PageNavigationDetails _pageNavigationDetails;

        #endregion

        #region Public properties

        private bool canEdit;
        /// <summary>
        /// Set from allowManual in the constructor; while false, tapping the distance does nothing.
        /// </summary>
        public bool CanEdit
        {
            get => canEdit;
            set => SetProperty(ref canEdit, value);
        }

        private ExpenseCreateDto expenseCreateDto = new ExpenseCreateDto();
        public ExpenseCreateDto Expense
        {
            get => expenseCreateDto;
            set => SetProperty(ref expenseCreateDto, value);
        }

        private VisitTypeDto selectedVisitType;
        /// <summary>
        /// The setter copies the value into Expense.VisitType and recalculates the fare on every
        /// assignment, including a repeat of the same value, because VisitTypeChangedAction is
        /// called regardless of what SetProperty does.
        /// </summary>
        public VisitTypeDto SelectedVisitType
        {
            get => selectedVisitType;
            set
            {
                SetProperty(ref selectedVisitType, value);
                VisitTypeChangedAction(value);
            }
        }

        public ObservableCollectionFast<ExpenseAreaDto> ExpenseAreaCollection { get; set; } = new ObservableCollectionFast<ExpenseAreaDto>();
        public ObservableCollectionFast<VisitTypeDto> VisitTypes { get; } = new ObservableCollectionFast<VisitTypeDto>();
        public ObservableCollectionFast<MiscellaneousHeadDto> MiscellaneousHeads { get; } = new ObservableCollectionFast<MiscellaneousHeadDto>();
        /// <summary>
        /// Each command is created on its first read and cached in its private field, so every
        /// binding receives the same instance.
        /// </summary>
        public ICommand DeleteMiscellaneousItemCommand
        {
            get
            {
                return deleteMiscellaneousItemCommand ?? (deleteMiscellaneousItemCommand =
                    new Command<MiscellaneousItemCreateDto>(DeleteMiscellaneousItemAction));
            }
        }
        public ICommand AddMiscellaneousImageCommand
        {
            get
            {
                return addMiscellaneousImageCommand ?? (addMiscellaneousImageCommand =
                    new Command<MiscellaneousItemCreateDto>(AddMiscellaneousImageAction));
            }
        }
        public ICommand AddMiscellaneousCommand
        {
            get
            {
                return addMiscellaneousCommand ?? (addMiscellaneousCommand =
                    new Command(AddMiscellaneousAction));
            }
        }
        public ICommand SaveExpenseCommand
        {
            get
            {
                return saveExpenseCommand ?? (saveExpenseCommand =
                    new Command(SaveExpenseActionAsync));
            }
        }
        public ICommand DistanceTapCommand
        {
            get
            {
                return distanceTapCommand ?? (distanceTapCommand =
                    new Command(DistanceTapAction));
            }
        }

        #endregion

        #region Private fields
        private ICommand deleteMiscellaneousItemCommand;
        private ICommand addMiscellaneousImageCommand;
        private ICommand addMiscellaneousCommand;
        private ICommand saveExpenseCommand;
        private ICommand distanceTapCommand;
        #endregion

        #region Constructor

        public ExpenseCreateViewModel(INavigationService navigationService,
            IMapper mapper,
            IExpenseService expenseService, IVisitTypeService visitTypeService,
            IHttpClientService httpService, ISessionService sessionService, IDialogService dialogService, DateTime expenseDate, ExpenseDto expense,
            PageNavigationDetails pageNavigationDetails, bool allowManual) : base(navigationService)
        {
            Title = "Expense - Create";
            _mapper = mapper;
            _expenseService = expenseService;
            _expenseDateTime = expenseDate;
            _visitTypeService = visitTypeService;
            _httpService = httpService;
            _sessionService = sessionService;
            _dialogService = dialogService;
            _expense = expense;
            _pageNavigationDetails = pageNavigationDetails;
            CanEdit = allowManual;
        }

        #endregion

        #region Public functions

        /// <summary>
        /// The subscription comes first so a distance picked later reaches OnDistanceChanged, and
        /// the visit types are awaited so the lookup below can find them.
        /// </summary>
        public override async Task InitializeAsync()
        {
            InitializeMessagingCenter();
            var visitTypes = InitializeVisitTypesCollectionAsync();
            await Task.WhenAll(visitTypes);

            // Replaces Expense with a fresh mapping of _expense, which discards the VisitType that
            // SelectedVisitType wrote onto the earlier object; this lookup ignores case, so "ab"
            // matches "AB", while InitializeVisitTypesCollectionAsync compares codes exactly.
            Device.BeginInvokeOnMainThread(() =>
            {
                Expense = _mapper.Map<ExpenseCreateDto>(_expense);

                Expense.VisitType = VisitTypes.FirstOrDefault(v => string.Equals(v.VisitCode, _expense?.ExpenseType?.VisitCode, StringComparison.OrdinalIgnoreCase));
            });
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Only opens the selection page when the visit type allows a distance and editing is
        /// allowed; the chosen distance comes back through the "DistanceSelected" message, not as a
        /// return value.
        /// </summary>
        private async void DistanceTapAction()
        {
            if (Expense.VisitType == null || !Expense.VisitType.CanSelectDistance || !CanEdit) return;
            await _navigationService.NavigateToAsync<DistanceSelectionViewModel>();

        }

        /// <summary>
        /// A distance-based type with an area asks for that distance's fare, and a non-distance
        /// type asks for a fare with no distance code; a distance-based type with no area skips
        /// both lookups. A null result leaves the previous fare in place.
        /// </summary>
        private async void VisitTypeChangedAction(VisitTypeDto visitType)
        {
            Expense.VisitType = visitType;
            if (visitType == null) return;
            ExpenseFareCreateDto fareCreate;
            if (visitType.CanSelectDistance && Expense.ExpenseArea != null)
                fareCreate = await GetExpenseFareAmountAsync(Expense.ExpenseArea);
            else
                fareCreate = null;
            if (fareCreate != null)
            {
                Expense.ExpenseFare = fareCreate;
                return;
            }
            if (!visitType.CanSelectDistance)
                fareCreate = await GetExpenseFareAmountAsync();
            else fareCreate = null;
            if (fareCreate != null)
                Expense.ExpenseFare = fareCreate;
        }

        /// <summary>
        /// The head ids already in the list are passed to the selection popup; a cancelled popup
        /// returns null and nothing is added.
        /// </summary>
        private async void AddMiscellaneousAction()
        {
            var addedIds = Expense.MiscellaneousItems.Select(misc => misc.MiscellaneousItemGuid).ToList();
            var selectedHead = (MiscellaneousHeadDto)await _navigationService.ShowPopupAsync<ExpenseMiscellaneousSelectionViewModel>(addedIds);

            if (selectedHead == null) return;
            // The constructor receives the head's maximum, or int.MaxValue when the head has none;
            // the fresh MiscellaneousGuid identifies this item, and IsNew marks it as never saved,
            // which the delete action checks.
            var miscellaneousItem = new MiscellaneousItemCreateDto(selectedHead.MaximumValue ?? int.MaxValue)
            {
                Amount = selectedHead.DefaultAmount,
                Icon = selectedHead.Icon,
                IconColor = selectedHead.IconColor,
                MiscellaneousTitle = selectedHead.MiscellaneousTitle,
                MiscellaneousItemGuid = selectedHead.MiscellaneousItemGuid,
                MiscellaneousGuid = Guid.NewGuid(),
                IsNew = true
            };
            Expense.MiscellaneousItems.Add(miscellaneousItem);
        }

        /// <summary>
        /// Items marked IsNew exist only in the list and are removed without any request; saved
        /// items are addressed on the server by their MiscellaneousGuid.
        /// </summary>
        private async void DeleteMiscellaneousItemAction(MiscellaneousItemCreateDto miscellaneousItem)
        {
            if (Expense.MiscellaneousItems == null || !Expense.MiscellaneousItems.Any()) return;

            if (miscellaneousItem.IsNew)
            {
                Expense.MiscellaneousItems.Remove(miscellaneousItem);
                return;
            }

            var deleteUrl = _sessionService.GetApiVNextUri("travellingexpense/miscellaneous/{miscellaneousGuid}".Replace("{miscellaneousGuid}", miscellaneousItem.MiscellaneousGuid.ToString()));

            if ((await _httpService.DeleteAsync(deleteUrl)).IsSuccessStatusCode)
                Expense.MiscellaneousItems.Remove(miscellaneousItem);
            else if ((await _httpService.GetAsync(deleteUrl)).IsSuccessStatusCode)
                Expense.MiscellaneousItems.Remove(miscellaneousItem);
        }

        /// <summary>
        /// The popup returns the picked file together with an image type; with no file the item
        /// keeps its current image, otherwise any earlier image is replaced by one with a new
        /// ExpenseImageGuid.
        /// </summary>
        private async void AddMiscellaneousImageAction(MiscellaneousItemCreateDto miscellaneousItem)
        {
            var (result, miscellaneousImageType) = await _navigationService.ShowPopupAsync<ExpenseMiscImageTypeSelectionViewModel,
                (Xamarin.Essentials.FileResult, ExpenseMiscellaneousImageType)>();
            if (result == null) return;
            miscellaneousItem.Image = new ExpenseMiscellaneousImageDto()
            {
                ExpenseImageGuid = Guid.NewGuid(),
                ImagePath = result.FullPath,
                ImageType = miscellaneousImageType
            };
        }

        /// <summary>
        /// Blank paths are skipped, so items without an image are passed over; otherwise the
        /// platform file manager moves the file under FileType.ImagesUp.
        /// </summary>
        private void MoveImage(string imagePath)
        {
            if(string.IsNullOrWhiteSpace(imagePath)) return;
            DependencyService.Get<IFileManager>().MoveFile(imagePath, FileType.ImagesUp);
        }

        /// <summary>
        /// Steps run in order: the distance check, building the request, the approval prompt,
        /// moving images, then the post; cancelling the action sheet or failing the distance check
        /// stops before anything is moved or sent.
        /// </summary>
        private async void SaveExpenseActionAsync()
        {
            try
            {
                if (!ValidateFields())
                {
                    ShowValidationErrors();
                    return;
                }

                // A distance-based type is rejected with no area or with DistanceCode "00000", and
                // a non-distance type is rejected when any area is set; a null visit type passes
                // both checks, since it equals neither true nor false.
                if (Expense.VisitType?.CanSelectDistance == true && (Expense.ExpenseArea == null || Expense.ExpenseArea.DistanceCode == "00000"))
                {
                    await _dialogService.ShowError("Unable to save expense,Select Distance", "Error", "Ok");
                    return;
                }
                else if (Expense.VisitType?.CanSelectDistance == false && Expense.ExpenseArea != null)
                {
                    await _dialogService.ShowError("Unable to save expense,Select Correct Distance", "Error", "Ok");
                    return;
                }
                // After mapping, the user email, user level and expense date are overwritten from
                // the session and the constructor, whatever the mapping produced.
                var saveRequest = _mapper.Map<SaveExpenseRequest>(Expense);
                saveRequest.UserEmailAddress = _sessionService.CurrentUser.EmailAddress;
                saveRequest.UserLevelCode = _sessionService.CurrentUser.LevelCode;
                saveRequest.ExpenseDate = _expenseDateTime;
                
                // The action sheet appears only when the current user is the expense's next
                // approver and the page was not opened for that same level; in every other case
                // the user is only asked whether to request approval.
                if (_expense.NextApprovalLevelCode == _sessionService.CurrentUser.LevelCode && _pageNavigationDetails.LevelCode != _expense.NextApprovalLevelCode)
                {
                    var action = await _dialogService.DisplayActionSheet("Change Approval status to (click below to approved or reject) ", "Cancel", "Reject", "Approved");
                    var lowerAction = action.ToLower();
                    if (lowerAction.Equals("Cancel", StringComparison.OrdinalIgnoreCase))
                        return;
                    // The answer is compared lowercased: "reject" gives false, "approved" gives
                    // true, and any other text sets IsApproved to null.
                    saveRequest.IsApproved = lowerAction switch
                    {
                        "reject" => false,
                        "approved" => true,
                        _ => null
                    };
                }
                else
                {
                    var confirmation = await _dialogService.ShowMessage("Do you want to send it for approval?", "Request Approval", "Yes", "No");
                    // Answering No leaves IsApproved as the mapping set it.
                    if (confirmation) saveRequest.IsApproved = true;
                }

                // Images are moved before the post, so they are moved even when the post then
                // fails.
                Expense.MiscellaneousItems.ToList().ForEach(item => MoveImage(item.Image?.ImagePath));
                var saveUri = _sessionService.GetApiVNextUri("travellingexpense/expense");

                // On success the page closes; on failure the user stays on the page with the
                // entered data and sees the error.
                if ((await _httpService.PostAsync(saveUri, saveRequest)).IsSuccessStatusCode)
                    await _navigationService.NavigateBackAsync();
                else
                    await _dialogService.ShowError("Unable to save expense Contact Admin!", "Error", "Ok");

                saveRequest = null;
            }
            catch (Exception ex)
            {
                // Any exception in the steps above, including from the dialogs or the mapping,
                // ends with this generic message.
                await _dialogService.ShowError("Unable to save expense", "Error", "Ok");
            }
        }

        private void ShowValidationErrors()
        {
            
        }


        private bool ValidateFields()
        {
            return true;
        }

        /// <summary>
        /// Assigning SelectedVisitType here triggers VisitTypeChangedAction, so a fare lookup
        /// starts against whichever Expense object exists at that moment.
        /// </summary>
        private async Task InitializeVisitTypesCollectionAsync()
        {
            VisitTypes.AddRange(await _visitTypeService.GetAllVisitTypesAsync());
            SelectedVisitType = VisitTypes.FirstOrDefault(v => v.VisitCode == _expense.ExpenseType?.VisitCode);
        }

        private void InitializeMessagingCenter()
        {
            // The subscription is keyed on this instance and only accepts messages sent by
            // DistanceSelectionViewModel under "DistanceSelected".
            MessagingCenter.Subscribe<DistanceSelectionViewModel, DistanceDto>(this, "DistanceSelected", (sender, distance) =>
            {
                OnDistanceChanged(distance);
            });
        }

        /// <summary>
        /// The distance is stored first, because the fare request reads the visit type from
        /// Expense; a null fare keeps the previous one.
        /// </summary>
        private async void OnDistanceChanged(DistanceDto distance)
        {
            Expense.ExpenseArea = distance;
            var fareCreate = await GetExpenseFareAmountAsync(distance);

            if (fareCreate != null)
                Expense.ExpenseFare = fareCreate;
        }

        /// <summary>
        /// Returns null when no visit type is set, when no response arrives, or when anything
        /// throws, and every caller treats null as "keep the current fare". With no distance the
        /// request carries a null DistanceCode.
        /// </summary>
        private async Task<ExpenseFareCreateDto> GetExpenseFareAmountAsync(DistanceDto distance = null)
        {
            try
            {
                if (Expense.VisitType == null) return null;

                var request = new ExpenseFareRequest()
                {
                    UserEmailAddress = _sessionService.CurrentUser.EmailAddress,
                    UserLevelCode = _sessionService.CurrentUser.LevelCode,
                    ExpenseDate = _expenseDateTime,
                    DistanceCode = distance?.DistanceCode,
                    VisitTypeCode = Expense.VisitType.VisitCode,
                    FieldForceEmailAddress = _pageNavigationDetails.FieldForceEmail,
                    FieldForceLevelCode = _pageNavigationDetails.LevelCode
                };

                var response = await _httpService.GetAsync<ExpenseFareResponse>(_sessionService.GetApiVNextUri("travellingexpense/fare"), request);
                if (response == null) return null;
                return _mapper.Map<ExpenseFareCreateDto>(response);
            }
            catch (Exception ex)
            {
                //ignore
            }
            return null;
        }

        #endregion
    }
}
