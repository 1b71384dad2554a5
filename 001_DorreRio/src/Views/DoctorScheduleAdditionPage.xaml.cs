/*
 * Code-behind for a map page that talks to DoctorScheduleAdditionViewModel only through
 * MessagingCenter: it listens for messages that recenter the map or replace its marker, and it
 * reports map taps back as a "MapClicked" message.
 */
using DorreRio.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorScheduleAdditionPage : ContentPage
    {
        public DoctorScheduleAdditionPage()
        {
            InitializeComponent();
            // Subscribing after InitializeComponent ensures ScheduleLocationMap exists before any
            // handler can run.
            InitializeMessageCenter();
        }

        private void InitializeMessageCenter()
        {
            MessagingCenter.Subscribe<DoctorScheduleAdditionViewModel, Xamarin.Forms.Maps.Position>(this, 
                "SetMapCenter", 
                (sender, position) => 
                {
                    ScheduleLocationMap.MoveToRegion(Xamarin.Forms.Maps.MapSpan.FromCenterAndRadius(position, Xamarin.Forms.Maps.Distance.FromKilometers(2)));
                });

            MessagingCenter.Subscribe<DoctorScheduleAdditionViewModel, Xamarin.Forms.Maps.Position>(this, 
                "SetMapMarker", 
                (sender, position) => 
                {
                    // Clearing first keeps at most one pin on the map; a default Position (0,0)
                    // only removes the marker and leaves the view where it is.
                    ScheduleLocationMap.Pins.Clear();

                    if(position == default(Xamarin.Forms.Maps.Position))
                    {
                        return;
                    }
                    else
                    {
                        Xamarin.Forms.Maps.Pin pin = new Xamarin.Forms.Maps.Pin()
                        {
                            Type = Xamarin.Forms.Maps.PinType.Generic,
                            Position = position,
                            Label = "Marked position",
                        };

                        ScheduleLocationMap.Pins.Add(pin);
                        // The 1 km radius zooms closer than the 2 km used by SetMapCenter.
                        ScheduleLocationMap.MoveToRegion(Xamarin.Forms.Maps.MapSpan.FromCenterAndRadius(position, Xamarin.Forms.Maps.Distance.FromKilometers(1)));
                    }
                });
        }

        private void ScheduleLocationMap_MapClicked(object sender, Xamarin.Forms.Maps.MapClickedEventArgs e)
        {
            // The message carries no tap coordinates, only this page as sender.
            MessagingCenter.Send(this, "MapClicked");
        }
    }
}
