/*
 * Lists the field force user's active, non-exception doctors who have not been visited this
 * calendar month. The list is grouped by the first letter of the name and each doctor is coloured
 * by distance from the device. InitializeAsync may ask the page for a search bar, runs one SQLite
 * query, maps the rows to DoctorDto, colours them and fills UnvisitedDoctorCollection and
 * ItemCount. rawList keeps the full result for searching. SearchAction filters rawList on a
 * background task, cancelling the previous search, and updates the UI on the main thread. Tapping
 * a map icon opens MapViewViewModel at the doctor's morning position.
 */
using AutoMapper;
using DorreRio.Contracts.Data;
using DorreRio.Contracts.General;
using DorreRio.Entities;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Services;
using DorreRio.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    public class UnvisitedViewModel : BaseViewModel
    {
        private string listTitle;
        private int itemCount;

        private ICommand searchCommand;
        private ICommand mapClickedCommand;

        /// <summary>
        /// Holds the colour bands for distances. The constructor replaces this empty list with the
        /// configured bands sorted ascending by Range.
        /// </summary>
        private readonly IEnumerable<CallReportLocationConfigurationDto> callReportLocationConfigurations = new List<CallReportLocationConfigurationDto>();
        /// <summary>
        /// Full unfiltered result of the last load. Searches always filter this list, never the
        /// displayed collection, so clearing the search text restores every item.
        /// </summary>
        private List<DoctorDto> rawList = new List<DoctorDto>();

        /// <summary>
        /// The previous search's task and its cancellation source. A new search cancels the
        /// previous one if it is still running.
        /// </summary>
        private Task searchTask;
        private CancellationTokenSource cancellationTokenSource;

        private readonly ISessionService _sessionService;
        private readonly IDatabaseService _databaseService;
        private readonly PageNavigationDetails _pageNavigationDetails;
        private readonly GeoLocationService _geoLocationService;
        private readonly IMapper _mapper;

        public string ListTitle
        {
            get => listTitle;
            set => SetProperty(ref listTitle, value);
        }

        public int ItemCount
        {
            get => itemCount;
            set => SetProperty(ref itemCount, value);
        }

        public ICommand SearchCommand
        {
            get => searchCommand ??= new Command<string>(SearchAction);
        }

        public ICommand MapClickedCommand
        {
            get => mapClickedCommand ??= new Command<DoctorDto>(MapClickedAction);
        }
        public GroupableObservableCollection<DoctorDto> UnvisitedDoctorCollection { get; } = new GroupableObservableCollection<DoctorDto>();

        public UnvisitedViewModel(PageNavigationDetails pageNavigationDetails, IMapper mapper, INavigationService navigationService, ISessionService sessionService, GeoLocationService geoLocationService, IDatabaseService databaseService) : base(navigationService)
        {
            _pageNavigationDetails = pageNavigationDetails;
            _mapper = mapper;
            _sessionService = sessionService;
            _databaseService = databaseService;
            _geoLocationService = geoLocationService;
            // Both titles follow the session naming scheme. For example, a scheme word of "Doctor"
            // gives "Unvisited Doctors".
            Title = ListTitle = $"Unvisited {_sessionService.NamingScheme.Doctor}s";
            callReportLocationConfigurations = _sessionService.CallReportLocationConfiguration.OrderBy(x => x.Range).ToList();
        }

        public override async Task InitializeAsync()
        {
            // The search bar is requested before loading starts.
            if (ShouldWeAddSearchBar())
            {
                AddSearchBar();
            }

            try
            {
                // A doctor qualifies when LastVisitDate falls in a different month and year from
                // today in local time, IsException is 0 and IsActive is 1, and it belongs to the
                // field force email. No AnalyticDoctorCallReport row by that email may have been
                // created this month. strftime('%m %Y') compares month and year together, so a
                // visit in the same month of last year does not count. A NULL LastVisitDate makes
                // the comparison NULL, which excludes the row. Both ? placeholders take the same
                // email.
                List<DoctorEntity> doctorEntities = await _databaseService.DbContext.QueryAsync<DoctorEntity>(
                          $@"SELECT DISTINCT d.* FROM doctors d WHERE " +
                          $@"strftime('%m %Y', d.LastVisitDate) != strftime('%m %Y', date('now', 'localtime')) " +
                          $@"AND d.IsException = 0 AND d.DoctorCode NOT IN ( SELECT DISTINCT DoctorCode FROM AnalyticDoctorCallReport WHERE " +
                          $@"strftime('%m %Y', CreatedAt) = strftime('%m %Y', date('now', 'localtime')) "
                          + @"AND UserEmailAddress = ? ) AND d.UserEmail = ? AND d.IsActive = 1 ORDER BY d.DoctorName",
                          _pageNavigationDetails.FieldForceEmail, _pageNavigationDetails.FieldForceEmail).ConfigureAwait(true);


                // When no rows are returned, the collection and ItemCount are left unchanged.
                if (doctorEntities == null || !doctorEntities.Any())
                {
                    return;
                }

                rawList = _mapper.Map<IEnumerable<DoctorDto>>(doctorEntities).ToList();
                
                // Colouring runs before ItemCount and the collection are set.
                rawList = await DoctorMappStyle(rawList);

                ItemCount = rawList.Count;
                UnvisitedDoctorCollection.Reset(GroupDoctors(rawList));
            }
            catch (Exception ex)
            {
                // A failure in the query, the mapping or the colouring is reported to App Center
                // and leaves the list as it was.
                Crashes.TrackError(ex);
            }
        }

        private void SearchAction(string searchText)
        {
            try
            {
                if (searchTask.IsRunning())
                {
                    // Cancelling only signals the token. The old task stops at its next token
                    // check.
                    cancellationTokenSource.Cancel();
                }

                cancellationTokenSource = new CancellationTokenSource();
                var ct = cancellationTokenSource.Token;

                // The predicate checks the token for every item, so a cancelled search stops part
                // way through filtering. Because the task is not awaited, the cancellation
                // exception ends that task and never reaches the catch below.
                searchTask = Task.Run(() =>
                {
                    var list = rawList.Where(i =>
                    {
                        ct.ThrowIfCancellationRequested();
                        // Matches on DoctorName or CombinedString, ignoring case. For example,
                        // "ab" matches a DoctorName of "xABy".
                        return i.DoctorName.Contains(searchText, StringComparison.OrdinalIgnoreCase) || i.CombinedString.Contains(searchText, StringComparison.OrdinalIgnoreCase);
                    });
                    ct.ThrowIfCancellationRequested();

                    // Count() runs the lazy filter once and GroupDoctors runs it again. Both
                    // finish before the UI is touched.
                    var count = list.Count();
                    var grouped = GroupDoctors(list);
                    // The count and the collection are changed on the main thread because they are
                    // bound to the UI.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ItemCount = count;
                        UnvisitedDoctorCollection.Reset(grouped);
                    });
                }, ct);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }

        private GroupableObservableCollection<DoctorDto> GroupDoctors(IEnumerable<DoctorDto> list)
        {
            try
            {
                // Groups by the upper-cased first letter of DoctorName, sorts each group by name
                // and sorts the groups by heading. For example, "beta", "Alpha" and "bravo" give
                // group A with Alpha and group B with beta and bravo.
                return new GroupableObservableCollection<DoctorDto>(list.GroupBy(x => x.DoctorName.Substring(0, 1).ToUpper(), (alphabet, subList) =>
                                                                                  new GroupableCollection<DoctorDto>(alphabet, alphabet, subList.OrderBy(x => x.DoctorName).ToList())).OrderBy(x => x.Heading).ToList());

            }
            catch (Exception ex)
            {
                // Any exception here, such as an empty or null DoctorName, is reported and an
                // empty collection is returned.
                Crashes.TrackError(ex);
            }

            return new GroupableObservableCollection<DoctorDto>();
        }

        private bool ShouldWeAddSearchBar()
        {
            string[] versions = { "5.0", "5.1", "5.1.0", "5.1.1" };

            // Only Android devices with exactly these version strings skip the search bar. Every
            // other platform and version gets one.
            if (DeviceInfo.Platform == DevicePlatform.Android && versions.Contains(DeviceInfo.VersionString))
            {
                return false;
            }

            return true;
        }

        private void AddSearchBar()
        {
            MessagingCenter.Send(this, "AddSearchBar");
        }

        private async Task<List<DoctorDto>> DoctorMappStyle(List<DoctorDto> doctorDto)
        {
            // Passes a zero timeout. When no position comes back, every MapColor is left as
            // mapped.
            var currentPos = await GeoLocationHelper.Instance.GetPositionAsync(default(TimeSpan));
            if (currentPos is not null)
            {
                doctorDto.ForEach(async x =>
                {
                    var currentPosition = new Xamarin.Forms.Maps.Position(currentPos.Latitude, currentPos.Longitude);

                    // The distance used is the smaller of the morning and evening distances in
                    // metres. A missing pair counts as double.MaxValue, so the other pair wins.
                    var morningLocationDistance = GetDifferenceInPosition(x.MorningLatitude, x.MorningLongitude, currentPosition);
                    var afternoonLocationDistance = GetDifferenceInPosition(x.EveningLatitude, x.EveningLongitude, currentPosition);

                    double nearestDistance = Math.Min(morningLocationDistance, afternoonLocationDistance);
                    // MaxValue means neither position is known, and such doctors are shown in
                    // black.
                    if (nearestDistance == double.MaxValue)
                    {
                        x.MapColor = Color.Black;
                    }
                    else
                    {
                        // Picks the first band whose Range exceeds the distance. With bands at 100
                        // and 500, a distance of 250 m takes the 500 band's colour. Beyond every
                        // band, or with no bands at all, the fixed "#f44336" is used.
                        var color = Color.FromHex(callReportLocationConfigurations.OrderBy(a => a.Range)
                                                 .FirstOrDefault(config => config.Range > nearestDistance)?.Color ?? "#f44336");

                        x.MapColor = color;
                    }
                });
            }

            return doctorDto;
        }

        private double GetDifferenceInPosition(double? latitude, double? longitude, Xamarin.Forms.Maps.Position currentPosition)
        {
            if (latitude == null || longitude == null)
            {
                // MaxValue stands for an unknown position, so that Math.Min in DoctorMappStyle
                // ignores this pair.
                return double.MaxValue;
            }

            var distance = _geoLocationService.GetDifferenceInPositions((double)latitude, (double)longitude, currentPosition, GeoLocationUnit.Meter);

            return distance;
        }

        private void MapClickedAction(DoctorDto doctorDto)
        {
            // Only the morning position is used. Tapping a doctor without one does nothing.
            if (doctorDto.MorningLatitude == null || doctorDto.MorningLongitude == null)
            {
                return;
            }

            var morningPosition = new Xamarin.Forms.Maps.Position((double)doctorDto.MorningLatitude, (double)doctorDto.MorningLongitude);

            var title = doctorDto.DoctorName ?? "Map";

            var address = doctorDto.WorkingArea;
            // The navigation task is not awaited.
            _navigationService.NavigateToAsync<MapViewViewModel>(morningPosition, title, address);
        }
    }
}
