/*
 * Loads a field-force member's key performance indicators for a selected date, lets the current
 * user change self or manager scores, and posts the changed scores with an approval decision.
 * InitializeAsync fetches the indicator types (titles, sub items, display order) and then the
 * detail record, and merges them by sub item Guid into KeyPerformance. Each change command opens a
 * value popup, writes the score into the sub item, flags it as changed and raises change
 * notifications on its parent item. SaveAction sends only flagged sub items, asks for an approval
 * choice that depends on the user's level code, and navigates back when the post succeeds.
 */
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Enums;
using DorreRio.Extensions;
using DorreRio.Models;
using DorreRio.Models.Dtos.KeyPerformance;
using DorreRio.Models.Requests.KeyPerformance;
using DorreRio.Models.Response.KeyPerformance;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using LanriZa.HttpClient;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    public class KeyPerformanceIndicatorViewModel : BaseViewModel
    {
        readonly PageNavigationDetails _pageNavDetails;
        readonly ISessionService _sessionService;
        readonly IHttpClientService _httpClientService;
        readonly IMapper _mapper;
        readonly IDialogService _dialogService;

        /// <summary>
        /// Starts as an empty DTO so bindings have an object until InitializeKeyPerformanceAsync
        /// replaces the whole instance.
        /// </summary>
        KeyPerformanceCreateDto _keyPerformance = new KeyPerformanceCreateDto();
        public KeyPerformanceCreateDto KeyPerformance { get => _keyPerformance; set => SetProperty(ref _keyPerformance, value); }
        /// <summary>
        /// Set once in the constructor, and it decides which of the two change commands can act.
        /// </summary>
        public AssessmentLevelType AssessmentLevelType { get; private set; }
        ICommand saveCommand;
        public ICommand SaveCommand => saveCommand ?? (saveCommand = new Command(SaveAction));
        ICommand _selfAssessmentChangeCommand;
        public ICommand SelfAssessmentChangeCommand => _selfAssessmentChangeCommand ?? (_selfAssessmentChangeCommand = new Command<KeyPerformanceSubItemCreateDto>(SelfAssessmentChangeAction));
        ICommand _managerAssessmentChangeCommand;
        public ICommand ManagerAssessmentChangeCommand => _managerAssessmentChangeCommand ?? (_managerAssessmentChangeCommand = new Command<KeyPerformanceSubItemCreateDto>(ManagerAssessmentChangeAction));
        public KeyPerformanceIndicatorViewModel(PageNavigationDetails pageNavDetails, INavigationService navigationService,
            ISessionService sessionService,
            IHttpClientService httpClientService,
            IMapper mapper,
            IDialogService dialogService) : base(navigationService)
        {
            _pageNavDetails = pageNavDetails;
            _sessionService = sessionService;
            _httpClientService = httpClientService;
            _mapper = mapper;
            _dialogService = dialogService;


            // Self when the user's level code equals the page's level code; otherwise Manager when
            // the user's code is "08", else Approver. For example, a user at "08" opening a page
            // for level "08" gets Self, because the equality test runs first.
            AssessmentLevelType = _sessionService.CurrentUser.LevelCode == _pageNavDetails.LevelCode ? AssessmentLevelType.Self : (_sessionService.CurrentUser.LevelCode == "08" ? AssessmentLevelType.Manager : AssessmentLevelType.Approver);
        }

        public override async Task InitializeAsync()
        {
            await InitializeKeyPerformanceAsync();
        }

        /// <summary>
        /// Acts only in Self mode, only on Manual sub items, and only while the record is not
        /// approved; the popup starts from the current self score.
        /// </summary>
        private async void SelfAssessmentChangeAction(KeyPerformanceSubItemCreateDto dto)
        {
            if (AssessmentLevelType != AssessmentLevelType.Self)
                return;

            if (dto.KeyPerformanceValueType != KeyPerformanceValueType.Manual)
                return;

            if (KeyPerformance.IsApproved == true)
                return;

            double? result = await _navigationService.ShowPopupAsync<KeyPerformanceIndicatorValuePopupViewModel, double?>(dto.SelfAssessment);

            // A null result means the popup was dismissed, and the sub item is left as it was.
            if (result == null)
                return;

            // IsChanged stays set once a score has been edited, so entering the same score again
            // keeps the sub item in the save request.
            dto.IsChanged = dto.IsChanged == true || result != dto.SelfAssessment;

            // The cast cannot fail here, because the null case has already returned.
            dto.SelfAssessment = (double)result;

            // The parent item's weightage totals are derived from its sub items, so they are
            // refreshed after each edit.
            RefreshKeyPerformanceWeightageValue(dto.KeyPerformanceSubItemGuid);
        }

        async void ManagerAssessmentChangeAction(KeyPerformanceSubItemCreateDto dto)
        {
            if (AssessmentLevelType != AssessmentLevelType.Manager)
                return;

            if (dto.KeyPerformanceValueType != KeyPerformanceValueType.Manual)
                return;

            // This is the reverse of the self gate: manager scores can be changed only once
            // IsApproved is true.
            if (KeyPerformance.IsApproved != true)
                return;

            // ManagerAssessment can be null, so the popup starts at 0 when no score exists yet.
            double? result = await _navigationService.ShowPopupAsync<KeyPerformanceIndicatorValuePopupViewModel, double?>(dto.ManagerAssessment ?? 0);

            if (result == null)
                return;

            // When the previous score was null, the comparison counts any result as a change.
            dto.IsChanged = dto.IsChanged == true || result != dto.ManagerAssessment;

            dto.ManagerAssessment = (double)result;

            RefreshKeyPerformanceWeightageValue(dto.KeyPerformanceSubItemGuid);
        }

        async void SaveAction()
        {
            // && binds tighter than ||, so this returns when there is no record, or when the
            // record is approved and its approving level code matches the user's.
            if (KeyPerformance == null || KeyPerformance.IsApproved == true && KeyPerformance.ApprovedByLevelCode == _sessionService.CurrentUser.LevelCode)
                return;

            // Flattens the sub items of every item and keeps only those flagged IsChanged. The DTO
            // Guid already holds the detail Guid, which is why it maps to
            // KeyPerformanceSubItemDetailGuid.
            List<SaveKeyPerformanceValueRequest> data = KeyPerformance?.KeyPerformances.SelectMany(item => item.KeyPerformanceSubItem
            .Where(subItem => subItem.IsChanged == true)
            .Select(subItem => new SaveKeyPerformanceValueRequest
            {
                KeyPerformanceSubItemDetailGuid = subItem.KeyPerformanceSubItemGuid,
                ManagerAssessment = subItem.ManagerAssessment,
                SelfAssessment = subItem.SelfAssessment,
                Remarks = subItem.Remarks
            }))
                .ToList();


            // IsApproved starts as null, and the switch below sets it from the user's answer.
            SaveKeyPerformanceRequest request = new SaveKeyPerformanceRequest
            {
                KeyPerformanceDetailGuid = KeyPerformance.KeyPerformanceDetailGuid,
                IsApproved = null,
                User = new SaveKeyPerformanceUserRequest
                {
                    UserEmailAddress = _sessionService.CurrentUser.EmailAddress,
                    UserLevelCode = _sessionService.CurrentUser.LevelCode,
                    LastUpdatedAt = null
                },
                Details = data
            };

            switch (_sessionService.CurrentUser.LevelCode)
            {
                // For levels "07" and "08", answering No leaves IsApproved null, but the request
                // is still posted.
                case "07":
                case "08":
                    if (await _dialogService.ShowMessage("Do you want to send it for approval?", "Request Approval", "Yes", "No"))
                    {
                        request.IsApproved = true;
                    }
                    break;
                default:
                    // Other levels pick an action: Cancel ends without posting, Reject maps to
                    // false, Approve maps to true, and any other text maps to null.
                    string result = await _dialogService.DisplayActionSheet("Change Approval status to", "Cancel", "Reject", "Approve");
                    if (result.ToLower().Equals("Cancel", StringComparison.OrdinalIgnoreCase))
                        return;

                    request.IsApproved = result.ToLower() switch
                    {
                        "reject" => false,
                        "approve" => true,
                        _ => null
                    };
                    break;
            }

            // On a null or failed response the page stays open and no message is shown.
            HttpResponseMessage httpResponse = await _httpClientService.PostAsync(_sessionService.GetApiVNextUri("kpi/update"), request);

            if (httpResponse != null && httpResponse.IsSuccessStatusCode)
            {
                await _navigationService.NavigateBackAsync();
            }
        }

        /// <summary>
        /// Needs SelectedDateTime to have a value. The two requests differ only in UserLevelCode:
        /// the type request uses the page's level code, while the detail request uses the current
        /// user's.
        /// </summary>
        async Task InitializeKeyPerformanceAsync()
        {
            KeyPerformanceRequest kpiTypeRequest = new KeyPerformanceRequest
            {
                FieldForceEmailAddress = _pageNavDetails.FieldForceEmail,
                UserEmailAddress = _sessionService.CurrentUser.EmailAddress,
                UserLevelCode = _pageNavDetails.LevelCode,
                KpiDate = _pageNavDetails.SelectedDateTime.Value
            };

            // This call sits outside the try, so any exception from it reaches the caller.
            IEnumerable<KeyPerformanceResponse> kpiTypeResponse = await _httpClientService.GetAsync<IEnumerable<KeyPerformanceResponse>>(_sessionService.GetApiVNextUri("kpitype"), kpiTypeRequest);

            KeyPerformanceRequest request = new KeyPerformanceRequest
            {
                FieldForceEmailAddress = _pageNavDetails.FieldForceEmail,
                UserEmailAddress = _sessionService.CurrentUser.EmailAddress,
                UserLevelCode = _sessionService.CurrentUser.LevelCode,
                KpiDate = _pageNavDetails.SelectedDateTime.Value
            };

            try
            {
                KeyPerformanceDetailResponse keyPerformanceDetailResponse = await _httpClientService.GetAsync<KeyPerformanceDetailResponse>(_sessionService.GetApiVNextUri("kpi"), request);

                // When the detail is null, KeyPerformance keeps its previous instance.
                if (keyPerformanceDetailResponse == null)
                {
                    await _dialogService.ShowError("Key performance Detail is empty", "Error", "Ok", null);
                    return;
                }

                // Items and their sub items are both ordered by DisplayOrder before mapping.
                List<KeyPerformanceItemCreateDto> keyPerformanceItems = kpiTypeResponse.ToList()
                    .OrderBy((keyPerf) => keyPerf.DisplayOrder)
                    .Select((keyPerf) =>
                    {
                        KeyPerformanceItemCreateDto keyPerformance = new KeyPerformanceItemCreateDto
                        {
                            Title = keyPerf.Title
                        };

                        keyPerformance.KeyPerformanceSubItem.AddRange(keyPerf.SubItems.OrderBy(subItem => subItem.DisplayOrder).Select((subItem) =>
                        {
                            // Each type sub item must have a detail row with the same sub item
                            // Guid. When one is missing, the throw is caught below, and
                            // KeyPerformance is left unassigned because that assignment comes
                            // later.
                            KeyPerformanceSubItemDetailResponse subItemDetail = keyPerformanceDetailResponse.SubItems.FirstOrDefault(y => y.KeyPerformanceSubItemGuid == subItem.KeyPerformanceSubItemGuid);

                            if (subItemDetail == null)
                            {
                                throw new NullReferenceException($"Unable to match Guid \"{subItem.KeyPerformanceSubItemGuid}\" on subItem");
                            }

                            // KeyPerformanceSubItemGuid receives the detail Guid, not the type's
                            // sub item Guid; both the save request and the weightage refresh look
                            // up this value.
                            return new KeyPerformanceSubItemCreateDto
                            {
                                KeyPerformanceSubItemGuid = subItemDetail.KeyPerformanceSubItemDetailGuid,
                                Title = subItem.Title,
                                Description = subItem.Description,
                                Weightage = subItemDetail.Weightage,
                                SelfAssessment = subItemDetail.SelfAssessment,
                                ManagerAssessment = subItemDetail.ManagerAssessment,
                                KeyPerformanceValueType = subItemDetail.KeyPerformanceValueType
                            };

                        }));


                        return keyPerformance;

                    }).ToList();


                // KeyPerformance is replaced through its setter, so SetProperty notifies bindings
                // of the new instance before the items are added to it.
                KeyPerformance = new KeyPerformanceCreateDto
                {
                    KeyPerformanceDetailGuid = keyPerformanceDetailResponse.KeyPerformanceDetailGuid,
                    IsApproved = keyPerformanceDetailResponse.IsApproved,
                    ApprovedByLevelCode = keyPerformanceDetailResponse.ApprovedByLevelCode,
                    KeyPerformanceDate = new DateTime(2021, 11, 01)
                };
                KeyPerformance.KeyPerformances.AddRange(keyPerformanceItems);
            }
            catch (NullReferenceException ex)
            {
                // Covers the unmatched-Guid throw above and any other NullReferenceException
                // inside the try, showing its message to the user.
                await _dialogService.ShowError(ex.Message, "Invalid data", "Ok", null);
            }
            catch (Exception)
            {
                // Every other exception propagates to the caller.
                throw;
            }

        }

        /// <summary>
        /// Finds the first item that holds the sub item and raises change notifications for its two
        /// weightage properties so bound views re-read them; if no item holds the Guid, nothing is
        /// raised.
        /// </summary>
        void RefreshKeyPerformanceWeightageValue(Guid subItemGuid)
        {

            KeyPerformanceItemCreateDto keyPerformanceItem = KeyPerformance?.KeyPerformances.FirstOrDefault(keyPerf => keyPerf.KeyPerformanceSubItem.Any(subItem => subItem.KeyPerformanceSubItemGuid == subItemGuid));

            if (keyPerformanceItem == null)
                return;

            keyPerformanceItem.OnPropertyChanged(nameof(KeyPerformanceItemCreateDto.WeightageAchieved));
            keyPerformanceItem.OnPropertyChanged(nameof(KeyPerformanceItemCreateDto.WeightageAchievedPercentage));
        }
    }
}
