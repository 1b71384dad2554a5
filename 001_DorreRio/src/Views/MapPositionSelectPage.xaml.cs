/*
 * Messages from two view models drive the page's map control MyMap. The constructor registers
 * every handler, so a message sent before the page exists has no effect here. Handlers center the
 * map on a region, clear its pins, replace them with one pin or a list, or append one.
 */
using DorreRio.Behaviours;
using DorreRio.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapPositionSelectPage : ContentPage
    {
        public MapPositionSelectPage()
        {
            // Builds the XAML tree that defines MyMap, which each handler uses.
            InitializeComponent();
            MessagingCenter.Subscribe<MapPositionSelectViewModel>(this, "ClearMapMarker", (sender) =>
            {
                MyMap.Pins.Clear();
            });

            // MessagingCenter matches on sender type as well as message name, so each message that
            // both view models send needs its own subscription.
            MessagingCenter.Subscribe<MapViewViewModel, MapSpan>(this, "SetMapCenter", (sender, mapSpan) =>
            {
                MyMap.MoveToRegion(mapSpan);
            });
            MessagingCenter.Subscribe<MapPositionSelectViewModel, MapSpan>(this, "SetMapCenter", (sender, mapSpan) =>
            {
                MyMap.MoveToRegion(mapSpan);
            });
            MessagingCenter.Subscribe<MapViewViewModel, Pin>(this, "SetMapMarker", (sender, pin) =>
            {
                MyMap.Pins.Clear();
                MyMap.Pins.Add(pin);
            });
            MessagingCenter.Subscribe<MapPositionSelectViewModel, Pin>(this, "SetMapMarker", (sender, pin) =>
            {
                MyMap.Pins.Clear();
                MyMap.Pins.Add(pin);
            });
            // Clearing first leaves exactly the given pins; ForEach here comes from
            // Xamarin.Forms.Internals.
            MessagingCenter.Subscribe<MapViewViewModel, IEnumerable<Pin>>(this, "SetMapMarkers", (sender, pins) =>
            {
                MyMap.Pins.Clear();
                pins.ForEach(x => MyMap.Pins.Add(x));
            });
            MessagingCenter.Subscribe<MapPositionSelectViewModel, IEnumerable<Pin>>(this, "SetMapMarkers", (sender, pins) =>
            {
                MyMap.Pins.Clear();
                pins.ForEach(x => MyMap.Pins.Add(x));
            });

            // Unlike SetMapMarker this keeps existing pins, and only MapViewViewModel can trigger
            // it.
            MessagingCenter.Subscribe<MapViewViewModel, Pin>(this, "AddMapMarker", (sender, pin) =>
            {
                MyMap.Pins.Add(pin);
            });
        }
    }
}
