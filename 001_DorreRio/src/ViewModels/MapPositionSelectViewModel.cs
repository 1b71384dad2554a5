/*
 * Lets the user pick a single map position, or only view one or several markers, and reports the
 * choice back. The view model never touches the map directly. It sends MessagingCenter messages to
 * set the centre and to place or clear markers, and on Done it sends MapPositionSelected with
 * CurrentPosition to any subscriber. One constructor takes a single position and the other takes a
 * list of markers; InitializeAsync picks the starting view from whichever was given. The allowEdit
 * flag switches off taps, the clear button and the result message for read-only viewing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using static Xamarin.Forms.Maps.Map;
using Command = Xamarin.Forms.Command;
using ICommand = System.Windows.Input.ICommand;

namespace DorreRio.ViewModels
{
    public class MapPositionSelectViewModel : BaseViewModel
    {
        private Position? currentPosition;
        public Position? CurrentPosition
        {
            get => currentPosition;
            set
            {
                SetProperty(ref currentPosition, value);
                // IsClearButtonVisible is derived from CurrentPosition, so its change notification
                // is raised here by hand.
                OnPropertyChanged(nameof(IsClearButtonVisible));
            }
        }

        public bool IsClearButtonVisible
        {
            get
            {
                // Hidden in view-only mode; in edit mode it shows as soon as any position is set.
                if (!_allowEdit)
                    return false;

                return CurrentPosition.HasValue;
            }
        }


        private ICommand doneTabCommand;
        public ICommand DoneTabCommand => doneTabCommand ?? (doneTabCommand = new Command(DoneAction));

        private ICommand clearTabCommand;
        public ICommand ClearTabCommand => clearTabCommand ?? (clearTabCommand = new Command(ClearAction));

        private ICommand mapTapCommand;
        public ICommand MapTapCommand => mapTapCommand ?? (mapTapCommand = new Command<Position>(MapTapAction));

        private readonly Position? _position;
        private readonly IEnumerable<MapMarkerDetailDto> _positionCollection;
        private readonly bool _allowEdit;

        public MapPositionSelectViewModel(
            Position position,
            INavigationService navigationService,
            bool allowEdit = true) : base(navigationService)
        {
            Title = allowEdit ? "Select Position" : "View Map";
            // A default position means none was set, so the map opens at the current location.
            _position = position == default ? (Position?)null : position;
            _allowEdit = allowEdit;
        }

        public MapPositionSelectViewModel(
            List<MapMarkerDetailDto> positions,
            INavigationService navigationService,
            bool allowEdit = true) : base(navigationService)
        {
            Title = allowEdit ? "Select Position" : "View Map";
            // This constructor leaves _position null, so InitializeAsync uses the marker list or,
            // if the list is empty, the current location.
            _positionCollection = positions;
            _allowEdit = allowEdit;
        }

        [Obsolete]
        public override Task InitializeAsync()
        {
            // Precedence is: a non-empty marker list, then no position (centre on the current
            // location), then the single position. With markers, the map centres on the first
            // marker at a 2 km radius and CurrentPosition stays null.
            if (_positionCollection != null && _positionCollection.Any())
            {
                SetMapCenter(
                    pos: _positionCollection.First().Position, 
                    dst: Distance.FromKilometers(2));

                PlacePointer(positions: _positionCollection);
                    
                return Task.CompletedTask;
            }

            if (!_position.HasValue)
            {
                // Started without awaiting, so InitializeAsync returns before the location is
                // known, and the map centres whenever the lookup finishes.
                CenterCurrentLocation();
                return Task.CompletedTask;
            }

            CurrentPosition = _position;
            // The pin label is the coordinates; for example, latitude 30.1 and longitude 31.2 give
            // "30.1, 31.2".
            PlacePointer(_position.Value, $"{_position.Value.Latitude}, {_position.Value.Longitude}");

            SetMapCenter(_position.Value, Distance.FromKilometers(2));

            return Task.CompletedTask;
        }

        private void DoneAction()
        {
            if(_allowEdit) 
            {
                // The result is sent before navigating back; in view-only mode nothing is sent.
                MessagingCenter.Send(this, "MapPositionSelected", CurrentPosition);
            }

            _navigationService.NavigateBackAsync();
        }

        private void ClearAction()
        {
            // Setting null hides the clear button through the CurrentPosition setter, and the
            // message asks the view to remove the marker.
            CurrentPosition = default;
            MessagingCenter.Send<MapPositionSelectViewModel>(this, "ClearMapMarker");
        }

        private void MapTapAction(Position position)
        {
            if (!_allowEdit)
                return;

            // A tap replaces the selection, drops a pin labelled with the coordinates and
            // recentres the map at 2 km.
            CurrentPosition = position;
            PlacePointer(position, $"{position.Latitude}, {position.Longitude}");

            SetMapCenter(position, Distance.FromKilometers(2));
        }

        private void SetMapCenter(
            Position pos, 
            Distance dst = default)
        {
            // A default Distance is replaced with a 2 km radius, so callers can omit it.
            if (dst == default)
                dst = Distance.FromKilometers(2);

            MessagingCenter.Send(this, "SetMapCenter", MapSpan.FromCenterAndRadius(pos, dst));
        }

        private void PlacePointer(
            Position pos = default,
            string title = "")
        {
            // No pin is sent for the default position. The label falls back to "Select" only when
            // null is passed; the default empty title is kept as is.
            if (pos == default)
                return;

            var pin = new Pin()
            {
                Type = PinType.Generic,
                Position = pos,
                Label = title ?? "Select",
            };

            MessagingCenter.Send(this, "SetMapMarker", pin);
        }

        private void PlacePointer(
            IEnumerable<MapMarkerDetailDto> positions,
            string title = "")
        {
            // Select is deferred, so the pins are built when the receiver enumerates the sequence,
            // and built again on each enumeration. Each marker becomes a saved pin labelled with
            // its title, or "Position" when the title is null.
            var pins = positions.Select(p =>
            {
                return new Pin()
                {
                    Type = PinType.SavedPin,
                    Position = p.Position,
                    Label = p.Title ?? "Position",
                };
            });

            MessagingCenter.Send(this, "SetMapMarkers", pins);
        }

        [Obsolete]
        private async Task CenterCurrentLocation()
        {
            var location = await GeoLocationHelper.Instance.GetPositionAsync();
            var position = new Position(location.Latitude, location.Longitude);

            // Uses a 6 km radius, wider than the 2 km used around a chosen position.
            SetMapCenter(position, Distance.FromKilometers(6));
        }
    }
}
