/*
 * Drives the expense screen for one field-force member and month. On appearing, it loads the
 * distance and visit type lookups, then that month's expense entries and their totals. It also
 * sets the approval button label by comparing the user's level with the page's level. Picking a
 * date, reported through the messaging center, or tapping an entry fetches that day's detail from
 * the server. When editing is allowed, it then opens the create screen with an existing or new
 * entry. The approval commands post single-entry or whole-month requests. OnDateSelected shares
 * the lookup lists with the collection loader and reads them when it builds a new entry.
 */
using AutoMapper;
using DorreRio.Contracts;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Models.Dtos.Expense;
using DorreRio.Models.Requests.Expense;
using DorreRio.Models.Response.Expense;
using DorreRio.ViewModels.Base;
using DorreRio.Views.Expense;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using LanriZa.HttpClient;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DorreRio.ViewModels.Expense
{
    public class ExpenseMainViewModel : CollectionBaseViewModel<ExpenseDto>
    {
        #region Backing Fields

        private string approvalText;
        private ExpenseAmountDto totalAmount;
        private ICommand addExpenseCommand;
        private ICommand expenseItemClickedCommand;
        private ICommand approvedCommand;
        private ICommand allApprovedCommand;
        private ICommand viewImageCommand;
        /// <summary>
        /// Starts at the current date and time; the DateSelected handler ignores messages while
        /// this is null.
        /// </summary>
        private DateTime? selectedDate = DateTime.Now;
        /// <summary>
        /// Filled by OnAppearing and read both when mapping loaded entries and when building a new
        /// entry in OnDateSelected.
        /// </summary>
        private IEnumerable<DistanceDto> distances;
        private IEnumerable<VisitTypeDto> visitTypes;
        private readonly IDoctorCallReportRepository _doctorCallReportRepository;
        private readonly IDialogService _dialogService;
        private readonly IHttpClientService _httpClientService;
        private readonly ISessionService _sessionService;
        private readonly IMapper _mapper;
        private readonly IDistanceService _distanceService;
        private readonly IVisitTypeService _visitTypeService;
        private readonly IMiscellaneousHeadService _miscellaneousHeadService;
        /// <summary>
        /// Names the field-force member, level code and month being viewed. Comparing its LevelCode
        /// with the current user's level decides between the submit and approve wording and whether
        /// dates can be opened.
        /// </summary>
        private readonly PageNavigationDetails _pageNavigationDetails;

        #endregion Backing Fields

        #region Constructors

        public ExpenseMainViewModel(
            INavigationService navigationService,
            IDoctorCallReportRepository doctorCallReportRepository,
            IDialogService dialogService,
            IHttpClientService httpClientService,
            ISessionService sessionService,
            IMapper mapper,
            IDistanceService distanceService,
            IVisitTypeService visitTypeService,
            IMiscellaneousHeadService miscellaneousHeadService,
            PageNavigationDetails pageNavigationDetails)
            : base(navigationService)
        {
            Title = "Expense";

            _doctorCallReportRepository = doctorCallReportRepository;
            _dialogService = dialogService;
            _httpClientService = httpClientService;
            _sessionService = sessionService;
            _mapper = mapper;
            _distanceService = distanceService;
            _visitTypeService = visitTypeService;
            _miscellaneousHeadService = miscellaneousHeadService; ;
            _pageNavigationDetails = pageNavigationDetails;
        }

        #endregion Constructors

        #region Binding properties

        public string ApprovalText
        {
            get => approvalText;
            set => SetProperty(ref approvalText, value);
        }

        public ExpenseAmountDto TotalAmount
        {
            get => totalAmount;
            set => SetProperty(ref totalAmount, value);
        }

        public DateTime? SelectedDate
        {
            get => selectedDate;
            set => SetProperty(ref selectedDate, value);
        }
        /// <summary>
        /// Evaluated on each read, so the picker's upper bound moves with the clock.
        /// </summary>
        public DateTime MaximumDate => DateTime.Now;

        #endregion Binding properties

        #region Commands

        public ICommand AddExpenseCommand => addExpenseCommand ?? (addExpenseCommand = new Command(AddExpenseAction));

        public ICommand ExpenseItemClickedCommand => expenseItemClickedCommand ?? (expenseItemClickedCommand = new Command<ExpenseDto>(ExpenseItemClickedAction));

        public ICommand ApprovedCommand => approvedCommand ?? (approvedCommand = new Command<ExpenseDto>(ApprovedCommandAction));

        public ICommand AllApprovedCommand => allApprovedCommand ?? (allApprovedCommand = new Command(AllApprovedCommandAction));

        public ICommand ViewImageCommand => viewImageCommand ?? (viewImageCommand = new Command<string>(ViewImageAction));

        #endregion Commands

        #region Overrides

        public override Task InitializeAsync()
        {
            return Task.CompletedTask;
        }

        public override void OnAppearing()
        {
            // Registered on every appearance and removed in OnDisappearing, so paired calls keep a
            // single active handler.
            MessagingCenter.Subscribe<ExpenseMainPage>(this, "DateSelected", (sender) =>
            {
                if (!SelectedDate.HasValue)
                {
                    return;
                }
                OnDateSelected(SelectedDate.Value);
            });

            // Distances and visit types must be loaded before the expense collection, because
            // entries resolve their codes against those lists. The totals come last since they sum
            // whatever the collection holds at that point. This runs off the calling thread and is
            // not awaited, so OnAppearing returns before any of it finishes; the collection and
            // totals are set on the main thread.
            Task.Run(async () =>
            {
                await InitializeDistanceCollectionAsync();
                await InitializeVisitTypeCollectionAsync();
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    await InitializeExpenseCollectionAsync();
                    await InitializeExpenseTotalAsync();
                });
            });

            // A user whose level matches the page's level sees the submit wording; any other user
            // sees the approve wording.
            if (_pageNavigationDetails.LevelCode == _sessionService.CurrentUser.LevelCode)
            {
                ApprovalText = "Submit All";
                return;
            }
            ApprovalText = "Approve All";
        }

        public override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<ExpenseMainPage>(this, "DateSelected");
        }

        private void AddExpenseAction()
        {
            // This only sends a message. The date flow continues in the DateSelected subscription,
            // which reads SelectedDate and calls OnDateSelected.
            MessagingCenter.Send(this, "ShowDatePicker");
        }

        private async void AllApprovedCommandAction()
        {
            try
            {
                // Answering "No" returns before any request is built or sent.
                var result = await _dialogService.ShowMessage("Do you want to send it for approval?", "Request Approval", "Yes", "No");
                if (!result)
                {
                    return;
                }
                var approvalResquest = new SaveExpenseAllApprovalRequest();

                approvalResquest.UserEmailAddress = _sessionService.CurrentUser.EmailAddress;
                approvalResquest.UserLevelCode = _sessionService.CurrentUser.LevelCode;
                approvalResquest.FieldForceEmailAddress = _pageNavigationDetails.FieldForceEmail;
                approvalResquest.FieldForceLevelCode = _pageNavigationDetails.LevelCode;
                // Throws InvalidOperationException when no month is set; the catch below turns
                // that into the error dialog.
                approvalResquest.ExpenseMonthYear = _pageNavigationDetails.SelectedDateTime.Value;

                var response = await _httpClientService.PostAsync(_sessionService.GetApiVNextUri("travellingexpense/ApprovalMonth"), approvalResquest);
                // A non-success status shows nothing and leaves the user on this screen.
                if (response.IsSuccessStatusCode)
                {
                    // Navigate to previous screen
                    await _navigationService.NavigateBackAsync();
                }
            }
            catch (Exception)
            {
                await _dialogService.ShowError("Unable to send Expenses for approval", "Error", "Ok");
            }
        }

        private async void OnDateSelected(DateTime dateTime)
        {
            try
            {
                // Dates can be opened only when the user's level equals the page's level; any
                // other user gets the notification and no request is made.
                if (_sessionService.CurrentUser.LevelCode != _pageNavigationDetails.LevelCode)
                {
                    await _dialogService.ShowMessage("Incorrect Selection of FieldForce!", "Notification", "Ok");
                    return;
                }

                GetExpenseDetailRequest expenseDetailRequest = new GetExpenseDetailRequest()
                {
                    UserEmailAddress = _sessionService.CurrentUser.EmailAddress,
                    UserLevelCode = _sessionService.CurrentUser.LevelCode,
                    ExpenseDate = dateTime,
                    FieldForceEmailAddress = _pageNavigationDetails.FieldForceEmail,
                    FieldForceLevelCode = _pageNavigationDetails.LevelCode
                };

                // Get expense details for selected date
                var expenseDetailResponse = await _httpClientService.GetAsync<ExpenseDetailResponse>(_sessionService.GetApiVNextUri("travellingexpense/detail"), expenseDetailRequest);

                if (expenseDetailResponse == null)
                {
                    await _dialogService.ShowError("Unable to retrieve Expense details", "Error", "Ok");
                    return;
                }
                
                if (!string.IsNullOrEmpty(expenseDetailResponse.IntimationText))
                {
                    await _dialogService.ShowMessage(expenseDetailResponse.IntimationText, "Notification", "Ok");
                }
                
                // When the server forbids editing, the flow stops here, after any intimation text
                // has been shown.
                if(!expenseDetailResponse.CanEdit)
                {
                    return;
                }

                // Matches on the calendar day and ignores the time. An entry stored at 14:00 is
                // reused when a date is picked at 09:00 on the same day.
                var item = CollectionItemSource.FirstOrDefault(exp => exp.ExpenseDate.Date == dateTime.Date);
                // A new entry gets a fresh GUID, and its codes are resolved against the loaded
                // lookups; a code with no match there leaves that field null.
                item ??= new ExpenseDto()
                {
                    TravellingExpenseGuid = Guid.NewGuid(),
                    ExpenseDate = dateTime,
                    ExpenseArea = expenseDetailResponse.DistanceCode == null ? null : distances.FirstOrDefault(d => d.DistanceCode == expenseDetailResponse.DistanceCode),
                    ExpenseType = expenseDetailResponse.VisitTypeCode == null ? null : visitTypes.FirstOrDefault(v => v.VisitCode == expenseDetailResponse.VisitTypeCode),
                    Remarks = expenseDetailResponse.Remarks,
                    ExpenseAmount = new ExpenseAmountDto()
                    {
                        Daily = expenseDetailResponse.DailyAllowanceAmount,
                        ExStation = expenseDetailResponse.ExternalStationAmount,
                        Fare = expenseDetailResponse.KilometerAmount,
                        NightStay = expenseDetailResponse.NightStayAmount
                    }
                };


                // An entry waiting on a different approval level is not opened; a null next level
                // means nothing is pending, so it goes through.
                if (item.NextApprovalLevelCode != _sessionService.CurrentUser.LevelCode && item.NextApprovalLevelCode != null)
                {
                    return;
                }

                // The create screen receives, in this order, the picked date, the entry, the
                // navigation details and the server's AllowManual flag.
                await _navigationService.NavigateToAsync<ExpenseCreateViewModel>(new object[] { dateTime, item, _pageNavigationDetails, expenseDetailResponse.AllowManual });
            }
            catch (Exception)
            {
                await _dialogService.ShowError("Unable to retrieve Expense details", "Error", "Ok");
            }
        }

        #endregion Overrides

        #region private helper methods

        public override void SelectionChangedAction(ExpenseDto item)
        {

        }

        private void ExpenseItemClickedAction(ExpenseDto expense)
        {
            // Tapping an entry takes the same path as picking its date, including the level check
            // and the server fetch.
            OnDateSelected(expense.ExpenseDate);
        }

        private async void ApprovedCommandAction(ExpenseDto expense)
        {
            var saveExpenseApprovalRequest = new SaveExpenseApprovalRequest();
            string approval_text = "Click here to Approve Expense!";
            string reject_text = "Reject";

            // For the user's own level, the reject label is blanked and the approve label becomes
            // the submit wording.
            if (_pageNavigationDetails.LevelCode == _sessionService.CurrentUser.LevelCode)
            {
                reject_text = "";
                approval_text = "Click here to Submit Expense!";
            }

            var result = await _dialogService.DisplayActionSheet("Change Approval status to", "Cancel", reject_text, approval_text);
            // DisplayActionSheet can return null when the sheet is dismissed without a choice; that
            // is treated like Cancel.
            if (result == null)
            {
                return;
            }
            // Lowercased so it can be compared with the lowercased labels below.
            var operation = result.ToLower();

            saveExpenseApprovalRequest.TravellingExpenseGuid = expense.TravellingExpenseGuid;
            saveExpenseApprovalRequest.UserEmailAddress = _sessionService.CurrentUser.EmailAddress;
            saveExpenseApprovalRequest.UserLevelCode = _sessionService.CurrentUser.LevelCode;
            saveExpenseApprovalRequest.Remarks = expense.ApprovalRemarks;

            // Compared case-insensitively, so "Cancel" in any casing stops the request from being
            // sent.
            if (operation.Equals("Cancel", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // The approve or submit label sends 1, and the reject label sends 0.
            if (operation == approval_text.ToLower()) 
            {
                saveExpenseApprovalRequest.IsApproved = 1;
            }
            else if (operation == reject_text.ToLower())
            {
                saveExpenseApprovalRequest.IsApproved = 0;
            }
            
            var response = await _httpClientService.PostAsync(_sessionService.GetApiVNextUri("travellingexpense/Approval"), saveExpenseApprovalRequest);
            if (response.IsSuccessStatusCode)
            {
                // Only a success status marks the entry as no longer editable; a failure leaves it
                // unchanged and shows no message.
                expense.CanEdit = false;
            }
        }

        private async void ViewImageAction(string image)
        {
            if (string.IsNullOrEmpty(image))
            {
                return;
            }
            
            // Only values containing "http" in any casing are opened, for example one starting
            // with "https"; any other value is ignored.
            if (image.ToUpper().Contains("HTTP"))
            {
                Device.OpenUri(new Uri(image));
            }
        }

        #region Initialize Collection

        private async Task InitializeExpenseCollectionAsync()
        {
            var uri = _sessionService.GetApiVNextUri("travellingexpense/expense");
            var request = new GetExpenseItemsRequest()
            {
                UserLevelCode = _sessionService.CurrentUser.LevelCode,
                UserEmailAddress = _sessionService.CurrentUser.EmailAddress,
                ExpenseDate = _pageNavigationDetails.SelectedDateTime.Value,
                FieldForceEmailAddress = _pageNavigationDetails.FieldForceEmail,
                FieldForceLevelCode = _pageNavigationDetails.LevelCode
            };

            var expenseCollection = await _httpClientService.GetAsync<IEnumerable<ExpenseItemResponse>>(uri, request);
            // A null or empty result leaves the current items in place, and the totals are then
            // computed over whatever the collection holds.
            if (expenseCollection == null || !expenseCollection.Any())
            {
                return;
            }
                

            // Copied into locals so the projection reads the lists as they were when mapping
            // began.
            var distances = this.distances;
            var visitTypes = this.visitTypes;

            var itemCollection = expenseCollection.Select(expense =>
            {
                var distance = expense.DistanceCode == null ? null : distances.FirstOrDefault(d => d.DistanceCode == expense.DistanceCode);
                var visitType = expense.VisitTypeCode == null ? null : visitTypes.FirstOrDefault(d => d.VisitCode == expense.VisitTypeCode);
                var miscellaneousItems = _mapper.Map<ICollection<ExpenseMiscellaneousItemDto>>(expense.MiscellaneousExpense);

                bool approvalVisible = false;

                // CanEdit needs two things: the user views their own level, and the entry's next
                // approval level is that same level. ApprovalVisible only checks that the user's
                // level is the next approval level.
                if (_sessionService.CurrentUser.LevelCode == _pageNavigationDetails.LevelCode && expense.NextApprovalLevelCode == _pageNavigationDetails.LevelCode)
                {
                    approvalVisible = true;
                }

                return new ExpenseDto()
                {
                    TravellingExpenseGuid = expense.TravellingExpenseGuid,
                    ExpenseDate = expense.ExpenseDate,
                    ExpenseType = visitType,
                    ExpenseArea = distance,
                    MiscellaneousItems = miscellaneousItems,
                    Remarks = expense.Remarks,
                    ApprovalRemarks = expense.ApprovalRemarks,
                    NextApprovalLevelCode = expense.NextApprovalLevelCode,
                    ApprovalVisible = _sessionService.CurrentUser.LevelCode == expense.NextApprovalLevelCode,
                    ApprovalRequiredBy = GetNameByLevelCode(expense.NextApprovalLevelCode),
                    CanEdit = approvalVisible,
                    ExpenseAmount = new ExpenseAmountDto()
                    {
                        Daily = expense.DailyAllowanceAmount,
                        ExStation = expense.ExternalStationAmount,
                        Fare = expense.KilometerAmount,
                        Miscellaneous = expense.MiscellaneousAmount,
                        NightStay = expense.NightStayAmount
                    }
                };

            }).OrderBy(x => x.ExpenseDate).ToList();

            CollectionItemSource.Reset(itemCollection);
        }

        /// <summary>
        /// Returns the configured name for each of the four listed codes; any other code, including
        /// null, gives an empty string.
        /// </summary>
        private string GetNameByLevelCode(string approvalLevelCode)
        {
            switch (approvalLevelCode)
            {
                case "07":
                    return _sessionService.Configuration.Tso;

                case "08":
                    return _sessionService.Configuration.Dsm;

                case "09":
                    return _sessionService.Configuration.Rsm;

                case "13":
                    return _sessionService.Configuration.Nsm;
                default:
                    return string.Empty;
            }
        }

        private async Task InitializeDistanceCollectionAsync()
        {
            distances = await _distanceService.GetDistanceCollectionAsync();
        }

        private async Task InitializeVisitTypeCollectionAsync()
        {
            visitTypes = await _visitTypeService.GetAllVisitTypesAsync();
        }

        /// <summary>
        /// Sums each amount over all visible entries and, for each amount, counts the entries where
        /// it is above zero.
        /// </summary>
        private Task InitializeExpenseTotalAsync()
        {
            var _totalAmount = new ExpenseAmountDto();

            CollectionItemSource.ForEach(e =>
            {
                _totalAmount.Daily += e.ExpenseAmount.Daily;
                _totalAmount.ExStation += e.ExpenseAmount.ExStation;
                _totalAmount.Fare += e.ExpenseAmount.Fare;
                _totalAmount.Miscellaneous += e.ExpenseAmount.Miscellaneous;
                _totalAmount.NightStay += e.ExpenseAmount.NightStay;

                // For two entries with Daily amounts 100 and 0, Daily totals 100 and DaysDaily is
                // 1.
                _totalAmount.DaysDaily += e.ExpenseAmount.Daily > 0 ? 1 : 0;
                _totalAmount.DaysExStation += e.ExpenseAmount.ExStation > 0 ? 1 : 0;
                _totalAmount.DaysFare += e.ExpenseAmount.Fare > 0 ? 1 : 0;
                _totalAmount.DaysMiscellaneous += e.ExpenseAmount.Miscellaneous > 0 ? 1 : 0;
                _totalAmount.DaysNightStay += e.ExpenseAmount.NightStay > 0 ? 1 : 0;

            });

            TotalAmount = _totalAmount;
            return Task.CompletedTask;
        }

        #endregion Initialize Collection

        #endregion private helper methods
    }
}
