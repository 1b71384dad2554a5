/*
 * Shows a read-only map in one of three ways and sends every centre and marker change to the view
 * through MessagingCenter. Built with an explicit position, it centres on that point and pins it
 * with the given title and details. Built with PageNavigationDetails, it reads the identifier set
 * by MapSelectionViewModel. "fieldforce" pins the device's own location and every active
 * field-force member, while "reportinglog" pins the call reports for the chosen field-force email
 * on the chosen date. Reports whose coordinates cannot be converted, and field-force entries at
 * exactly 0,0, get no pin.
 */
using Autofac;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Repositories;
using DorreRio.Services;
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace DorreRio.ViewModels
{
    public class MapViewViewModel : BaseViewModel
    {
        private readonly PageNavigationDetails _pageNavDetails;
        private readonly IFieldForceLocationRepository _fieldForceLocationRepository;
        private readonly IDoctorCallReportRepository _reportedDoctorRepository;
        private readonly Position _posistion;
        private readonly string 
            _title,
            _details;

        public MapViewViewModel(
            PageNavigationDetails pageNavDetails,
            INavigationService navigationService,
            IFieldForceLocationRepository fieldForceLocationRepository, 
            IDoctorCallReportRepository reportedDoctorRepository) : base(navigationService)
        {
            _pageNavDetails = pageNavDetails;
            _fieldForceLocationRepository = fieldForceLocationRepository;
            _reportedDoctorRepository = reportedDoctorRepository;

            Title = "Map View";
        }

        public MapViewViewModel(
            INavigationService navigationService,
            IFieldForceLocationRepository fieldForceLocationRepository,
            IDoctorCallReportRepository reportedDoctorRepository,
            Position posistion,
            string title = "Map View",
            string details = "") : base(navigationService)
        {
            _fieldForceLocationRepository = fieldForceLocationRepository;
            _reportedDoctorRepository = reportedDoctorRepository;

            // This constructor leaves _pageNavDetails null, so the position passed here must not
            // be the default value for InitializeAsync to take its early branch.
            _posistion = posistion;
            _title = title;
            _details = details;

            // A null or empty title falls back to "Map View" for the page title, while the pin
            // still receives _title as given.
            Title = !string.IsNullOrEmpty(_title) ? _title : "Map View";
        }

        [Obsolete]
        public override async Task InitializeAsync()
        {
            // A non-default position takes priority, and the navigation details are not read at
            // all.
            if(_posistion != default)
            {
                SetMapCenter(_posistion);
                PlacePointerAsync(_posistion, _title, _details);
                return;
            }

            var geoLocationService = new GeoLocationService();

            if (_pageNavDetails.ViewModelIdentifier == "fieldforce")
            {
                // Not awaited, so the own-location pin and the 6 km centre arrive independently of
                // the field-force pins below.
                PinCurrentLocation();

                var fieldForceEntities = await _fieldForceLocationRepository
                    .GetActiveFieldForceLocationAsync()
                    .ConfigureAwait(true);

                foreach (var entity in fieldForceEntities)
                {
                    // Entries at exactly 0,0 are treated as having no location and get no pin.
                    if (entity.DeviceLatitude == 0 && entity.DeviceLongitude == 0)
                        continue;

                    Position featurePosition = new Position(entity.DeviceLatitude, entity.DeviceLongitude);
                    PlacePointerAsync(featurePosition, entity.UserName, entity.Caption);
                }
            }
            else if (_pageNavDetails.ViewModelIdentifier == "reportinglog")
            {
                var reportedDoctors = await _reportedDoctorRepository
                    .GetByFieldForceEmailAndDateTime(
                        fieldForceEmail: _pageNavDetails.FieldForceEmail,
                        dateTime: _pageNavDetails.SelectedDateTime ?? DateTime.MinValue)
                    .ConfigureAwait(true);

                // No reports means no centre change and no markers.
                if (reportedDoctors == null || !reportedDoctors.Any())
                    return;

                var reportedDoctor = reportedDoctors.First();

                // The map centres on the first returned report, provided its coordinates convert.
                if (geoLocationService.TryConvertGeoCoordinates(
                    reportedDoctor.Latitude, reportedDoctor.Longitude,
                    out Position position))
                {
                    // Lat/Lng Center 
                    SetMapCenter(position, Distance.FromKilometers(6));
                }

                // Lat/Lng Markers
                foreach (var entity in reportedDoctors)
                {
                    // Each pin label is the report time formatted as "dd-MMM HH:mm:ss" with the
                    // invariant culture, so month names do not follow the device language. The
                    // details text joins the doctor code, doctor name, samples, product code and
                    // SA id.
                    if(geoLocationService.TryConvertGeoCoordinates(entity.Latitude, entity.Longitude, out Position position1))
						PlacePointerAsync(position1, entity.CalculatedCreatedAt.ToString("dd-MMM HH:mm:ss", CultureInfo.InvariantCulture),
							$"ID: {entity.DoctorCode} Doctor: " + entity.DoctorName + " Samples: " + entity.SamplesDroped + " Product ID: " + entity.ProductCode + " SA: " + entity.SeniorAccompaniedId);
				}
			}
        }

        /// <summary>
        /// Pins the current location.
        /// </summary>
        [Obsolete]
        private async Task PinCurrentLocation()
        {
            var location = await GeoLocationHelper.Instance.GetPositionAsync();
            var position = new Position(location.Latitude, location.Longitude);

            PlacePointerAsync(position);
            SetMapCenter(position, Distance.FromKilometers(6));
        }

        [Obsolete]
        private async Task PlacePointerAsync(
            Position pos = default,
            string title = null,
            string details = null)
        {
            // A default position stands for the device's own location; if the helper returns null,
            // nothing is placed.
            if (pos == default)
            {
                var location = await GeoLocationHelper.Instance.GetPositionAsync()
                .ConfigureAwait(true);

                if (location == null)
                    return;

                pos = new Position(location.Latitude, location.Longitude);
            }

            var pin = new Pin()
            {
                Type = PinType.Generic,
                Position = pos,
                Label = title ?? "You're here",
                Address = details ?? "This is you current Location",
            };

            MessagingCenter.Send(this, "AddMapMarker", pin);
        }

        private void SetMapCenter(
            Position pos,
            Distance dst = default)
        {
            // A default Distance becomes 2 km; the current-location and report views pass 6 km
            // instead.
            if (dst == default)
                dst = Distance.FromKilometers(2);

            MessagingCenter.Send(this, "SetMapCenter", MapSpan.FromCenterAndRadius(pos, dst));
        }
    }
}
